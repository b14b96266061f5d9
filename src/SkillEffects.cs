/*
 * Board skill effects as static methods on SimpleSingleton<Board>'s HexBoard, indexed
 * [column][line], where an empty slot is null. Most effects scan the board for Normal pieces, trim
 * the list at random to a share or a count, and then call Skill's point methods for each chosen
 * slot. Neighbours depend on column parity: beside (c, l), an even column's side neighbours sit at
 * lines l and l-1, an odd column's at l and l+1. Effects that destroy pieces pass the same list to
 * ScoreManager.SimulateValidation after Skill has destroyed them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class ColorChange
{
  static public void PointAdjacency(Board.ItemElements element, int currentColumn, int currentLine)
 {
    if( 0 != (currentColumn%2) )
    {
      Skill.PointColorChange(element, currentColumn-1, currentLine+1);
      Skill.PointColorChange(element, currentColumn, currentLine+1);
      Skill.PointColorChange(element, currentColumn+1, currentLine+1);
      Skill.PointColorChange(element, currentColumn-1, currentLine);
      Skill.PointColorChange(element, currentColumn+1, currentLine);
      Skill.PointColorChange(element, currentColumn, currentLine-1);
    }
    else
    {
      Skill.PointColorChange(element, currentColumn-1, currentLine);
      Skill.PointColorChange(element, currentColumn, currentLine+1);
      Skill.PointColorChange(element, currentColumn+1, currentLine);
      Skill.PointColorChange(element, currentColumn-1, currentLine-1);
      Skill.PointColorChange(element, currentColumn+1, currentLine-1);
      Skill.PointColorChange(element, currentColumn, currentLine-1);
    }

    HexChange(element, currentColumn, currentLine);
  }

  static public void Line(Board.ItemElements element, int targetColumn, int currentLine)
  {
    for (int i = 0; i < SimpleSingleton<Board>.GetInstance.HexBoard[targetColumn].Count; i++)
    {
      Skill.PointColorChange( element, targetColumn, i );
    }

    HexChange(element, targetColumn, currentLine);
  }

  public class HexPoint
  {
    public int Column = 0;
    public int Line = 0;
  }

  /// <summary>
  /// Recolours up to RandMax normal pieces that are not already of element, chosen at random.
  /// </summary>
  static public void FieldRandom(Board.ItemElements element, int RandMax)
  {
    List<HexPoint> hexList = new List<HexPoint>();

    for (int c = 0; c < SimpleSingleton<Board>.GetInstance.HexBoard.Count; c++)
    {
      for (int l = 0; l < SimpleSingleton<Board>.GetInstance.HexBoard[c].Count; l++)
      {
        if(SimpleSingleton<Board>.GetInstance.HexBoard[c][l] == null){
          continue;
        }
        Hex hex = SimpleSingleton<Board>.GetInstance.HexBoard[c][l].GetComponent<Hex>();
        // Only normal pieces of another element are candidates, so no piece is recoloured to the
        // colour it already has.
        if (Board.ItemTypes.Normal == hex.Type && element != hex.Element)
        {
			HexPoint hextemp = new HexPoint();
			hextemp.Column = c;
			hextemp.Line = l;
			hexList.Add(hextemp);
		}
	  }
	}

	// Drops random entries until RandMax remain: 9 candidates with RandMax 4 lose five.
	while(RandMax < hexList.Count)
	{
		hexList.RemoveAt(NGUITools.RandomRange(0, hexList.Count - 1));
	}
	
	if(hexList.Count > 0)
	{
    foreach(HexPoint item in hexList)
		{
			Skill.PointColorChange( element, item.Column, item.Line );
		}
	}
  }

  /// <summary>
  /// Turns normal pieces of beforeElement into afterElement; percent of 1 or more changes every
  /// match.
  /// </summary>
  static public void Field(Board.ItemElements beforeElement, Board.ItemElements afterElement, float percent = 1.0f)
  {
    List<HexPoint> hexList = new List<HexPoint>();

    for (int c = 0; c < SimpleSingleton<Board>.GetInstance.HexBoard.Count; c++)
    {
      for (int l = 0; l < SimpleSingleton<Board>.GetInstance.HexBoard[c].Count; l++)
      {
        if (SimpleSingleton<Board>.GetInstance.HexBoard[c][l] == null)
        {
          continue;
        }
        Hex hex = SimpleSingleton<Board>.GetInstance.HexBoard[c][l].GetComponent<Hex>();
        if (Board.ItemTypes.Normal == hex.Type && beforeElement == hex.Element)
        {
			HexPoint hextemp = new HexPoint();
			hextemp.Column = c;
			hextemp.Line = l;
			hexList.Add(hextemp);
		}
	  }
	}

	if(percent < 1.0f)
	{
		// Kept share rounds up: 7 matches at 0.5 keep ceil(3.5) = 4, chosen by removing random
		// entries.
		int nLeft = (int)Math.Ceiling((double)hexList.Count * percent);
		while(nLeft < hexList.Count)
		{
			hexList.RemoveAt(NGUITools.RandomRange(0, hexList.Count - 1));
		}
	}

	if(hexList.Count > 0)
	{
    foreach(HexPoint item in hexList)
		{
			Skill.PointColorChange( afterElement, item.Column, item.Line );
		}
	}
	
  }

  /// <summary>
  /// Destroys the slot's piece with reason DeadLock and generates a normal piece of element in the
  /// same slot; an empty slot is left as it is.
  /// </summary>
  static public void HexChange(Board.ItemElements element, int column, int line)
  {
    GameObject target_item = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
    if( target_item != null )
    {
      Hex hex = target_item.GetComponent<Hex>();
      hex.Destroy(column, line, Board.HexDestroyReason.DeadLock);

      SimpleSingleton<Board>.GetInstance.GenerateNormalItem(element, column, line);
    }
  }
};


public class ColorDestroy
{
  /// <summary>
  /// Destroys normal pieces of element, or of any element when element is None; pieces whose own
  /// element is None are never taken.
  /// </summary>
  static public void Field(Board.ItemElements element, float percent = 1.0f)
  {
	List<Hex> hexlist = new List<Hex>();
    for (int index_column = 0; index_column < SimpleSingleton<Board>.GetInstance.HexBoard.Count; index_column++)
    {
      for (int index_line = 0; index_line < SimpleSingleton<Board>.GetInstance.HexBoard[index_column].Count; index_line++)
      {
        if (SimpleSingleton<Board>.GetInstance.HexBoard[index_column][index_line] == null)
        {
          continue;
        }
        Hex hex = SimpleSingleton<Board>.GetInstance.HexBoard[index_column][index_line].GetComponent<Hex>();
        if (hex.Type == Board.ItemTypes.Normal && hex.Element != Board.ItemElements.None)
        {
          if (hex.Element == element || element == Board.ItemElements.None)
          {
			hexlist.Add(hex);
          }
        }
      }
    }

    if (percent < 1.0f)
    {
      // Same rounding as ColorChange.Field: 10 matches at 0.25 keep ceil(2.5) = 3.
      int nLeft = (int)Math.Ceiling((double)hexlist.Count * percent);
      while (nLeft < hexlist.Count)
      {
        hexlist.RemoveAt(NGUITools.RandomRange(0, hexlist.Count - 1));
      }
    }

    if (hexlist.Count > 0)
    {
      // Skill.ListDestroy gets the list first and scoring runs second; nothing happens when no
      // piece matched.
      Skill.ListDestroy( hexlist );
      SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( hexlist );
    }
  }
};

public class FeverUpper
{
  static public void addGauge(float percent)
  {
	FeverController feverController = SimpleSingleton<FeverController>.GetInstance;
    // Adds percent of PointForFever to the gauge: 0.5 adds half of it.
    feverController.AddFeverPointSkill(feverController.PointForFever * percent);
  }
};

public class FieldChange
{
	public class HexInfo
	{
		public Board.ItemTypes type;
		public Board.ItemElements element;
		public int column;
		public int line;
	}

  /// <summary>
  /// Turns pieces of element into the front and back elements that
  /// CharacterSkillManager.GetSideChara returns for it; when only one of them is None, every chosen
  /// piece takes the other.
  /// </summary>
  static public void Field(Board.ItemElements element, float percent)
  {
    Board.ItemElements front;
    Board.ItemElements back;
    SimpleSingleton<CharacterSkillManager>.GetInstance.GetSideChara( element, out front, out back );
    if (front == Board.ItemElements.None && back == Board.ItemElements.None)
    {
      return;
    }

    List<HexInfo> change_list = new List<HexInfo>();

    // This scan is bounded by Board.Column and Board.Line, unlike the other scans, which use
    // HexBoard's list sizes.
    for (int column = 0; column < SimpleSingleton<Board>.GetInstance.Column; column++)
    {
      for (int line = 0; line < SimpleSingleton<Board>.GetInstance.Line; line++)
      {
        GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
        if (hex_obj == null)
        {
          continue;
        }
        Hex hex = hex_obj.GetComponent<Hex>();
        if (hex.Type == Board.ItemTypes.Normal && hex.Element == element)
        {
          HexInfo info = new HexInfo();
          info.element = element;
          info.column = column;
          info.line = line;
          change_list.Add(info);
        }
      }
    }

    if( change_list.Count <= 0 )
    {
      return;
    }

    // With both side elements present, targets alternate by list position: entries 0, 2 and 4 get
    // front, entries 1, 3 and 5 get back.
    for (int i = 0; i < change_list.Count; ++i)
    {
      if (front == Board.ItemElements.None)
      {
        change_list[i].element = back;
      }
      else if (back == Board.ItemElements.None)
      {
        change_list[i].element = front;
      }
      else if (i % 2 == 0)
      {
        change_list[i].element = front;
      }
      else
      {
        change_list[i].element = back;
      }
    }

    // Coordinates are swapped after the elements are assigned, so which board piece receives front
    // or back is random; the int Random.Range excludes its upper bound, so r is always a valid
    // index.
    for (int i = 0; i < change_list.Count; ++i)
    {
      int r = UnityEngine.Random.Range( 0, change_list.Count);
      int temp = change_list[i].column;
      change_list[i].column = change_list[r].column;
      change_list[r].column = temp;

      temp = change_list[i].line;
      change_list[i].line = change_list[r].line;
      change_list[r].line = temp;
    }

    // The float bound rounds up: 5 pieces at 0.5 give 2.5, so i runs 0, 1, 2 and three pieces
    // change.
    for (int i = 0; i < change_list.Count * percent; ++i)
    {
      Skill.PointColorChange( change_list[i].element, change_list[i].column, change_list[i].line );
    }
  }
};

public class FieldShuffle
{
	public class HexInfo{
		public GameObject obj;
		public int column;
		public int line;
	}
  /// <summary>
  /// Permutes piece objects among their own slots: normal pieces only, or every piece when All is
  /// true. Slots stay fixed while objects are swapped, then Skill.PointChange moves each object to
  /// the slot it now holds.
  /// </summary>
  static public void Field(Board.ItemElements element, bool All)
  {
    List<HexInfo> change_list = new List<HexInfo>();

    for (int column = 0; column < SimpleSingleton<Board>.GetInstance.HexBoard.Count; column++)
    {
      for (int line = 0; line < SimpleSingleton<Board>.GetInstance.HexBoard[column].Count; line++)
      {
        GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
        if( hex_obj == null ){
          continue;
        }

        Hex hex = hex_obj.GetComponent<Hex>();
        if (hex.Type == Board.ItemTypes.Normal)
        {
          HexInfo info = new HexInfo();
          info.obj = hex_obj;
          info.column = column;
          info.line = line;
          change_list.Add(info);
        }
        else
        {
          if (All == true)
          {
            HexInfo info = new HexInfo();
            info.obj = hex_obj;
            info.column = column;
            info.line = line;
            change_list.Add(info);
          }
        }
      }
    }

    // Each entry swaps its object with a random entry, which can be itself.
    for (int i = 0; i < change_list.Count; ++i)
    {
      int r = UnityEngine.Random.Range(0, change_list.Count);

      GameObject temp = change_list[i].obj;
      change_list[i].obj = change_list[r].obj;
      change_list[r].obj = temp;
    }

    for (int i = 0; i < change_list.Count; ++i)
    {
    Skill.PointChange( change_list[i].obj, change_list[i].column, change_list[i].line );
    }
  }
};

public class FieldTidying
{
	public class HexInfo{
		public GameObject obj;
		public Board.ItemTypes type;
		public Board.ItemElements element;
    public Hex.FromType fromType;
    public Hanabi.ItemHanabi hanabiType;
    public int switchCount;
		public int column;
		public int line;
	}
  static List<Board.ItemElements> _order = new List<Board.ItemElements>();
  /// <summary>
  /// Adds the card's element through the element overload below, which skips values already
  /// present.
  /// </summary>
  static void _SetCardOrder(BaseCard card)
  {
    if (card == null)
    {
      return;
    }
    switch (card.getCardType())
    {
      case CardType.Hana:
        _SetCardOrder(Board.ItemElements.Hana);
        break;
      case CardType.Machi:
        _SetCardOrder(Board.ItemElements.Machi);
        break;
      case CardType.Naru:
        _SetCardOrder(Board.ItemElements.Naru);
        break;
      case CardType.Tami:
        _SetCardOrder(Board.ItemElements.Tami);
        break;
      case CardType.Yaya:
        _SetCardOrder(Board.ItemElements.Yaya);
        break;
    default:
      break;
    }
  }
  static void _SetCardOrder(Board.ItemElements element)
  {
    for(int i = 0; i < _order.Count; ++i )
    {
      if (_order[i] == element)
      {
        return;
      }
    }
    _order.Add(element);
  }
  /// <summary>
  /// Regroups the board by element along a snake path. The order starts with the elements of the
  /// leader and the four deck cards, then adds the rest of the five elements, so a Machi leader
  /// with Yaya cards gives Machi, Yaya, Hana, Naru, Tami.
  /// </summary>
  static public void Field(Board.ItemElements element, bool All)
  {
    // _order is static and outlives each call, so it is rebuilt from empty every time.
    _order.Clear();
    if (TELDAZAUser.GameDeck != null)
    {
      _SetCardOrder(TELDAZAUser.GameDeck.LeaderCard);
      _SetCardOrder(TELDAZAUser.GameDeck.DeckCard1);
      _SetCardOrder(TELDAZAUser.GameDeck.DeckCard2);
      _SetCardOrder(TELDAZAUser.GameDeck.DeckCard3);
      _SetCardOrder(TELDAZAUser.GameDeck.DeckCard4);
    }

    _SetCardOrder(Board.ItemElements.Hana);
    _SetCardOrder(Board.ItemElements.Machi);
    _SetCardOrder(Board.ItemElements.Naru);
    _SetCardOrder(Board.ItemElements.Tami);
    _SetCardOrder(Board.ItemElements.Yaya);

    List<HexInfo> elementList = new List<HexInfo>();
    List<HexInfo> allList = new List<HexInfo>();

    // Normal pieces are listed element by element in _order, each element's pieces in
    // column-then-line scan order.
    for (int j = 0; j < _order.Count; ++j)
    {
      for (int column = 0; column < SimpleSingleton<Board>.GetInstance.HexBoard.Count; column++)
      {
        for (int line = 0; line < SimpleSingleton<Board>.GetInstance.HexBoard[column].Count; line++)
        {
          GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
          if (hex_obj == null)
          {
            continue;
          }

          Hex hex = hex_obj.GetComponent<Hex>();
          if (hex.Type == Board.ItemTypes.Normal && hex.Element == _order[j])
          {
            HexInfo info = new HexInfo();
            info.obj = hex_obj;
            info.column = column;
            info.line = line;
            info.element = hex.Element;
            elementList.Add(info);
          }
        }
      }
    }
    // Non-normal pieces are collected only when All is true; for a BombApple its SwitchCount is
    // copied into the entry.
    if (All == true)
    {
      for (int column = 0; column < SimpleSingleton<Board>.GetInstance.HexBoard.Count; column++)
      {
        for (int line = 0; line < SimpleSingleton<Board>.GetInstance.HexBoard[column].Count; line++)
        {
          GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
          if (hex_obj == null)
          {
            continue;
          }

          Hex hex = hex_obj.GetComponent<Hex>();
          if (hex.Type != Board.ItemTypes.Normal)
          {
            HexInfo info = new HexInfo();
            info.obj = hex_obj;
            info.type = hex.Type;

            switch (hex.Type)
            {
		          case Board.ItemTypes.BombApple:
                {
                  BombApple bomb = hex_obj.GetComponent<BombApple>();
                  info.switchCount = bomb.SwitchCount;
                }
                break;
              default:
                    break;
            }

            info.column = column;
            info.line = line;
            allList.Add(info);
          }
        }
      }
    }
    int count = 0;
    for(int i = 0 ; i < SimpleSingleton<Board>.GetInstance.Column * SimpleSingleton<Board>.GetInstance.Line; ++i){
      int column = i / SimpleSingleton<Board>.GetInstance.Line;
      int line = i % SimpleSingleton<Board>.GetInstance.Line;
      if (column % 2 == 0)
      {
        line = SimpleSingleton<Board>.GetInstance.Line - 1 - line;
      }

      GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
      if(hex_obj == null ){
        continue;
      }

      // Non-normal slots are skipped without advancing count, so they keep their piece and normal
      // pieces fill the remaining slots in list order.
      if (All == false)
      {
        Hex hex = hex_obj.GetComponent<Hex>();
        if (hex.Type != Board.ItemTypes.Normal)
        {
          continue;
        }
        Skill.PointChange(elementList[count].obj, column, line);
      }
      else
      {
        // Normal pieces fill the path first; non-normal pieces follow in the order they were
        // scanned.
        if (count < elementList.Count)
        {
          Skill.PointChange(elementList[count].obj, column, line);
        }
        else
        {
          Skill.PointChange(allList[count - elementList.Count].obj, column, line);
        }
      }
      count++;
    }
  }
};

public class HanabiCreate
{
  public class Point
  {
    public int column = 0;
    public int even_line = 0;
    public int odd_line = 0;

    public Point(int in_column, int in_even_line, int in_odd_line)
    {
      column = in_column;
      even_line = in_even_line;
      odd_line = in_odd_line;
    }
  }

  public class HexInfo
  {
    public int index;
    public int column;
    public int line;

    public HexInfo(int in_index, int in_column, int in_line)
    {
      index = in_index;
      column = in_column;
      line = in_line;
    }
  }

  /// <summary>
  /// Offsets to the six neighbours, starting at (column, line+1): the column change, then the line
  /// change used when the centre column is even and when it is odd.
  /// </summary>
  static Point[] PointData = new Point[]{
    new Point( 0, 1, 1),
    new Point( 1, 0, 1),
    new Point( 1,-1, 0),
    new Point( 0,-1,-1),
    new Point(-1,-1, 0),
    new Point(-1, 0, 1)
    };

  /// <summary>
  /// Replaces the slot's piece with a hanabi of element after destroying the old piece with reason
  /// DeadLock; an empty slot is left alone.
  /// </summary>
  static public void HanabiChange(Board.ItemElements element, int column, int line)
  {
    GameObject target_item = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
    if (target_item != null)
    {
      Hex hex = target_item.GetComponent<Hex>();
      hex.Destroy(column, line, Board.HexDestroyReason.DeadLock);

      // Casts a random integer from 1 up to one less than the count of FromType's values.
      Hex.FromType fromType = (Hex.FromType)UnityEngine.Random.Range(1, Enum.GetValues(typeof(Hex.FromType)).Length);
      Hanabi.ItemHanabi itemType = SimpleSingleton<Board>.GetInstance.GetHanabiType(element);

      SimpleSingleton<Board>.GetInstance.GenerateHanabiItem(element, fromType, itemType, column, line);
    }
  }

  /// <summary>
  /// Converts up to count pieces: count-1 distinct random neighbours, then the centre. Neighbours
  /// are only bounds-checked, so an empty slot still uses up a pick. At corner (0,0), only (0,1)
  /// and (1,0) are in range, so count 3 converts both and then the centre.
  /// </summary>
  static public void PointAdjacency(Board.ItemElements element, int currentColumn, int currentLine, int count)
  {
    List<HexInfo> test_list = new List<HexInfo>();
    for (int index = 0; index < PointData.Length; ++index)
    {
      Point point = PointData[index];
      int column = currentColumn + point.column;
      int line;
      if (currentColumn % 2 == 0)
      {
        line = currentLine + point.even_line;
      }
      else
      {
        line = currentLine + point.odd_line;
      }

      if(InsularDestroy.CheckColumnLine(column, line))
      {
        test_list.Add(new HexInfo(index, column, line));
      }
    }

    // Stops early once no in-range neighbour remains, so fewer than count pieces can change.
    for (int num = 0; num < count - 1; num++)
    {
        if (test_list.Count <= 0)
        {
            break;
        }
      int test = UnityEngine.Random.Range(0, test_list.Count);
      HanabiChange(element, test_list[test].column, test_list[test].line);
      test_list.RemoveAt(test);
    }
    HanabiChange(element, currentColumn, currentLine);
  }
};

public class PieceChange
{
  /// <summary>
  /// Adds as many hanabi as the board already holds, taken from random normal pieces: 3 existing
  /// hanabi turn 3 normal pieces, or every normal piece when there are fewer.
  /// </summary>
  static public void HanabiDoubling()
  {
    int num = 0;
    for (int column = 0; column < SimpleSingleton<Board>.GetInstance.HexBoard.Count; column++)
    {
      for (int line = 0; line < SimpleSingleton<Board>.GetInstance.HexBoard[column].Count; line++)
      {
        GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
        if( hex_obj != null ){
          Hex hex = hex_obj.GetComponent<Hex>();
          if (hex.Type == Board.ItemTypes.Hanabi)
          {
            num++;
          }
        }
      }
    }
    List<Hex> hexList = new List<Hex>();
    for (int column = 0; column < SimpleSingleton<Board>.GetInstance.HexBoard.Count; column++)
    {
      for (int line = 0; line < SimpleSingleton<Board>.GetInstance.HexBoard[column].Count; line++)
      {
        if (SimpleSingleton<Board>.GetInstance.HexBoard[column][line] == null)
        {
          continue;
        }
        Hex hex = SimpleSingleton<Board>.GetInstance.HexBoard[column][line].GetComponent<Hex>();
        if (hex.Type == Board.ItemTypes.Normal)
        {
          hexList.Add(hex);
        }
      }
    }
    while (num < hexList.Count)
    {
      hexList.RemoveAt(NGUITools.RandomRange(0, hexList.Count - 1));
    }
    foreach (Hex hex in hexList)
    {
      // The element is cast from a random integer from 1 up to one less than the count of
      // ItemElements' values.
      Board.ItemElements element = (Board.ItemElements)UnityEngine.Random.Range(1, Enum.GetValues(typeof(Board.ItemElements)).Length);
      int column;
      int line;
      // The list holds Hex components, so the slot is looked up from the object before
      // HanabiChange.
      SimpleSingleton<Board>.GetInstance.getCoordFromHexObject(hex.gameObject, out column, out line);
      HanabiCreate.HanabiChange(element, column, line);
    }
  }

  public static void setHanabi(Board.ItemElements setElement, int num)
  {
  }
}

public class InsularDestroy
{
  /// <summary>
  /// Offset as in HanabiCreate.Point, plus a delay handed to Skill.PointDestroy and to the
  /// HanabiTama.
  /// </summary>
  public class Point
  {
    public int column = 0;
    public int even_line = 0;
    public int odd_line = 0;
    public float delay = 0;

    public Point(int in_column, int in_even_line, int in_odd_line, float in_delay)
    {
      column = in_column;
      even_line = in_even_line;
      odd_line = in_odd_line;
      delay = in_delay;
    }

  }
  const int PointInsular = 2;


  /// <summary>
  /// Each table lists seven hexes: a cluster centre first, then the six hexes around it, using the
  /// same even and odd column offsets; TopData's centre is three lines from the piece.
  /// </summary>
  static Point[] TopData = new Point[]{
    new Point( 0, 3, 3, 1f ),
    new Point( 0, 4, 4, 1f ),

    new Point( 1, 3, 4, 1f ),
    new Point( 1, 2, 3, 1f ),
    new Point( 0, 2, 2, 1f ),
    new Point(-1, 2, 3, 1f ),
    new Point(-1, 3, 4, 1f ),
    };

  static Point[] LeftTopData = new Point[]{
    new Point(-3, 1, 2, 1f ),
    new Point(-3, 2, 3, 1f ),
    new Point(-2, 2, 2, 1f ),
    new Point(-2, 1, 1, 1f ),
    new Point(-3, 0, 1, 1f ),
    new Point(-4, 1, 1, 1f ),
    new Point(-4, 2, 2, 1f ),
    };
  static Point[] RightTopData = new Point[]{
    new Point( 3, 1, 2, 1f ),
    new Point( 3, 2, 3, 1f ),
    new Point( 2, 2, 2, 1f ),
    new Point( 2, 1, 1, 1f ),
    new Point( 3, 0, 1, 1f ),
    new Point( 4, 1, 1, 1f ),
    new Point( 4, 2, 2, 1f ),
    };
  static Point[] LeftBottomData = new Point[]{
    new Point(-3, -2, -1, 1f ),
    new Point(-3, -1,  0, 1f ),
    new Point(-2, -1, -1, 1f ),
    new Point(-2, -2, -2, 1f ),
    new Point(-3, -3, -2, 1f ),
    new Point(-4, -2, -2, 1f ),
    new Point(-4, -1, -1, 1f ),
    };
  static Point[] RightBottomData = new Point[]{
    new Point( 3, -2, -1, 1f ),
    new Point( 3, -1,  0, 1f ),
    new Point( 2, -1, -1, 1f ),
    new Point( 2, -2, -2, 1f ),
    new Point( 3, -3, -2, 1f ),
    new Point( 4, -2, -2, 1f ),
    new Point( 4, -1, -1, 1f ),
    };
  static Point[] BottomData = new Point[]{
    new Point( 0, -3, -3, 1f ),
    new Point( 0, -2, -2, 1f ),
    new Point( 1, -3, -2, 1f ),
    new Point( 1, -4, -3, 1f ),
    new Point( 0, -4, -4, 1f ),
    new Point(-1, -4, -3, 1f ),
    new Point(-1, -3, -2, 1f ),
    };

  /// <summary>
  /// Unlisted directions fall back to TopData; index must stay below 7, the length of every table.
  /// </summary>
  static Point GetPointData( Hex.FromType fromType, int index )
  {
    switch( fromType )
    {
      case Hex.FromType.fromTop:
        return TopData[index];
      case Hex.FromType.fromLeftTop:
        return LeftTopData[index];
      case Hex.FromType.fromRightTop:
        return RightTopData[index];
      case Hex.FromType.fromLeftBottom:
        return LeftBottomData[index];
      case Hex.FromType.fromRightBottom:
        return RightBottomData[index];
      case Hex.FromType.fromBottom:
        return BottomData[index];
      default:
        return TopData[index];
    }
  }

  /// <summary>
  /// Gives the opposite direction; any other value maps to itself.
  /// </summary>
  static Hex.FromType FromTypeNegative( Hex.FromType fromType )
  {
    switch( fromType )
    {
      case Hex.FromType.fromTop:
        return Hex.FromType.fromBottom;
      case Hex.FromType.fromLeftTop:
        return Hex.FromType.fromRightBottom;
      case Hex.FromType.fromRightTop:
        return Hex.FromType.fromLeftBottom;
      case Hex.FromType.fromLeftBottom:
        return Hex.FromType.fromRightTop;
      case Hex.FromType.fromRightBottom:
        return Hex.FromType.fromLeftTop;
      case Hex.FromType.fromBottom:
        return Hex.FromType.fromTop;
      default:
        return fromType;
    }
  }

  static public void executeSkill(int currentColumn,int currentLine, Hex.FromType fromType, float timeBeforeDestroy = 0.1f)
  {
    Vector3 start_pos = SimpleSingleton<Board>.GetInstance.get2DScreenPosFromCoord( currentColumn, currentLine );
    List<Hex> hexList = new List<Hex>();

    // Pass 0 uses the given direction and pass 1 the reversed one; fromType is overwritten for the
    // second pass.
    for(int type = 0; type < 2; ++type)
    {
      if (0 != type)
      {
        fromType = FromTypeNegative( fromType );
      }
      for (int num = 0; num < TopData.Length; num++)
      {
        Point point = GetPointData( fromType, num );
        int column = currentColumn + point.column;
        int line;
        if (currentColumn % 2 == 0)
        {
          line = currentLine + point.even_line;
        }
        else
        {
          line = currentLine + point.odd_line;
        }

        // Slots off the board, empty slots and CharacterSkill pieces are skipped.
        if(CheckHexBoard( column, line ))
        {
          Skill.PointDestroy(hexList, column, line, point.delay);
        }

        // One HanabiTama per cluster flies from the piece's screen position to the cluster centre,
        // even when that centre is off the board.
        if (num == 0)
        {
          UnityEngine.GameObject obj = SimpleSingleton<Board>.GetInstance.GenerateHanabiTama();
          HanabiTama tama = obj.GetComponent<HanabiTama>();
          tama.Setup( start_pos, get2DScreenPos( column, line ), point.delay, true, Hanabi.ItemHanabi.Move );
        }
      }
    }
      
    // The centre piece goes last, with PointDestroy's default delay.
    Skill.PointDestroy(hexList, currentColumn, currentLine);
    SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( hexList );
  }

  static public UnityEngine.Vector3 get2DScreenPos( int column, int line )
  {
    return SimpleSingleton<Board>.GetInstance.get2DScreenPosFromCoord( column, line );
  }

  static public bool CheckColumnLine( int column, int line )
  {
    // Checks bounds only; says nothing about whether the slot holds a piece.
    return (column >= 0 && column < SimpleSingleton<Board>.GetInstance.Column) && (line >= 0 && line < SimpleSingleton<Board>.GetInstance.Line);
  }

  static public bool CheckHexBoard( int column, int line )
  {
    if (CheckColumnLine(column, line))
    {
      GameObject hex_obj = SimpleSingleton<Board>.GetInstance.HexBoard[column][line];
      if (hex_obj != null)
      {
        Hex hex = hex_obj.GetComponent<Hex>();
        if (hex.Type != Board.ItemTypes.CharacterSkill)
        {
          return true;
        }
      }
    }
    return false;
  }

  static public void TestColumnLine(out int column, out int line)
  {
    // The int Random.Range excludes its upper bound, so the coordinate always lies on the board.
    column = UnityEngine.Random.Range(0, SimpleSingleton<Board>.GetInstance.Column);
    line = UnityEngine.Random.Range(0, SimpleSingleton<Board>.GetInstance.Line);
  }
};
