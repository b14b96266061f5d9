/*
 * Wraps a card or item id and tags it with a UnionItemType taken from its prefix, so callers can
 * build a count label without checking which kind it holds.
 */
using System;
using Prime31;

using UnityEngine;

public class BaseUnionItem {
  public string title;
  public string image;
  public BaseCard Card;
  public BaseItem Item;
  public UnionItemType UnionItemType;
  public string Id;

  public BaseUnionItem(string id) {
    this.Id = id;

    // The prefixes are checked in turn. An id that matches none keeps the default UnionItemType
    // and leaves Card and Item null.
    if (this.Id.StartsWith ("cr_", StringComparison.Ordinal)){
      this.UnionItemType = UnionItemType.Card;
      this.Card = new BaseCard(this.Id);
    }
    
    if (this.Id.StartsWith ("it_", StringComparison.Ordinal)){
      this.UnionItemType = UnionItemType.Item;
      this.Item = new BaseItem(this.Id);
    }

    if (this.Id.StartsWith ("is_", StringComparison.Ordinal)){
      this.UnionItemType = UnionItemType.ItemShop;
      this.Item = new BaseItem(this.Id);
    }
    
    if(this.Item != null)
      this.image = this.Item.image;
  }

  /// <summary>
  /// For example, an item titled Bomb with count 3 gives "Bomb × 3". A type with no case gives an
  /// empty string.
  /// </summary>
  public string GetCountText(int count){

    switch(this.UnionItemType){
    case UnionItemType.Card:
      return this.Card.name_jp + " × " + count;
    case UnionItemType.Item:
    case UnionItemType.ItemShop:
      return this.Item.title + " × " + count;
    }

    return string.Empty;
  }
}
