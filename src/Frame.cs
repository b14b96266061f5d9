/*
 * Displays one dialogue page: setting BaseFrame updates the right and left character sprites, the
 * background and the text. A character change takes two tweens. TweenPosition plays forward to
 * slide the old sprite out, then Update waits until that component is no longer active and
 * enabled, swaps in the new sprite and plays it back. The tween fields track which half is
 * running: To, then From, then None.
 */
using UnityEngine;

public class Frame : MonoBehaviour {
  
  public UISprite RightImage;
  public UISprite LeftImage;
  public UITexture BGImage;
  public UILabel TextLable;
  
  private BaseFrame frame;
  private string nextRightImageName = string.Empty;
  private string nextLeftImageName = string.Empty;
  private string nowBGImagePath  = string.Empty;

  /// <summary>
  /// Horizontal slide distance in local units: right characters leave by +250, left ones by -250.
  /// </summary>
  private const float dir_x = 250;

  private Frame.TweenType tweenRightImage;
  private Frame.TweenType tweenLeftImage;

  public enum TweenType
  {
    None = 0,
    From = 1,
    To = 2,
  }

  public BaseFrame BaseFrame { 
    get {
      return this.frame;
    }    
    set {
      // The frame is stored before the change calls because RightCharacterChange reads
      // this.frame.leftImagePath.
      this.frame = value;

      //右キャラクターの処理
      RightCharacterChange (this.frame.rightImagePath);
      //左キャラクターの処理
      LeftCharacterChange (this.frame.leftImagePath);
      //背景画像の処理
      BGImageChange (this.frame.bgImagePath);

      TextLable.text = this.frame.text;
    }
  }

  //右キャラクターの表示非表示処理
  public void RightCharacterChange(string nextSpriteName)
  {
    //1ページ目描画時の処理
    if (nextRightImageName == string.Empty &&  nextSpriteName == string.Empty) {
      // Hides the right sprite and its shadow child, aims the tween 250 units to the right of the
      // current spot, and starts it.
      RightImage.enabled = false;
      UISprite obj = RightImage.gameObject.transform.FindChild("shadow").GetComponent<UISprite>();
      obj.enabled = false;
      Vector3 to = RightImage.gameObject.transform.localPosition;
      RightImage.GetComponent<TweenPosition>().from = to;
      to.x += dir_x;
      RightImage.GetComponent<TweenPosition>().to = to;
      tweenRightImage = TweenType.To;
      CharacterTweenPosition(RightImage, tweenRightImage);

    } else if (nextRightImageName != nextSpriteName && this.frame.leftImagePath != nextSpriteName) {
      //2ページ目以降の処理
      nextRightImageName = nextSpriteName;
      tweenRightImage = TweenType.To;
      CharacterTweenPosition(RightImage, tweenRightImage);
    }
  }

  //左キャラクターの表示非表示処理
  public void LeftCharacterChange(string nextSpriteName)
  {
    if (nextLeftImageName != nextSpriteName) {
      if (nextLeftImageName == string.Empty) {
        // For the first left character, the tween is aimed 250 units left, and the sprite is set
        // at once with no slide before the scale pulse starts.
        Vector3 from = LeftImage.gameObject.transform.localPosition;
        LeftImage.GetComponent<TweenPosition>().from = from;
        from.x -= dir_x;
        LeftImage.GetComponent<TweenPosition>().to = from;
        // 初見はここで処理
        nextLeftImageName = LeftImage.spriteName = nextSpriteName;
        CharacterTweenScale(LeftImage, true);
      } else{
        // Later changes slide the old sprite out and stop the pulse, resetting the scale to its
        // start value.
        nextLeftImageName = nextSpriteName;
        tweenLeftImage = TweenType.To;
        CharacterTweenPosition(LeftImage, tweenLeftImage);
        CharacterTweenScale(LeftImage, false);
      }
    }
  }

  //キャラクター処理Scale
  public void CharacterTweenScale(UISprite image, bool play)
  { 
    TweenScale tweenScale = image.GetComponent < TweenScale > ();
    UITweener tweener = tweenScale.GetComponent < UITweener > ();
    if (play) {
      // Restarts from the beginning in ping-pong style, so the scale loops until it is stopped.
      tweener.tweenFactor = 0;
      tweener.style = UITweener.Style.PingPong;
      tweenScale.Play ();
    } else {
      tweenScale.value = tweenScale.from;
      tweenScale.enabled = false;
    }
  }

  //キャラクター処理Position
  public void CharacterTweenPosition(UISprite image, Frame.TweenType type) {
    TweenPosition tweenPosition = image.GetComponent < TweenPosition > ();
    if (type == TweenType.To) {
      tweenPosition.PlayForward ();
    } else {
      tweenPosition.PlayReverse ();
    } 
  }

  //背景画像の表示非表示処理
  public void BGImageChange(string bgImagePath)
  { 
    // The texture is reloaded only when the path changes, so consecutive pages with the same
    // background keep the loaded texture.
    if (nowBGImagePath != bgImagePath) {
      // 次に表示する画像を保存        
      nowBGImagePath = bgImagePath;
      // 画像を作って
      BGImage.mainTexture = AssetLoader.LoadAsset<Texture>("Textures_Game/" + bgImagePath,true);
    }
    
  }

  //常時処理
  void Update(){
   
    // After a To slide, the new sprite goes in and slides back as From; after a From slide, the
    // state returns to None. With no pending right name, the state stays To.
    if (tweenRightImage != TweenType.None && ! RightImage.GetComponent<TweenPosition>().isActiveAndEnabled) {
      if (tweenRightImage == TweenType.To) {
        if (nextRightImageName != string.Empty) {
          if (!RightImage.enabled) {
            RightImage.enabled = true;
            UISprite obj = RightImage.gameObject.transform.FindChild("shadow").GetComponent<UISprite>();
            obj.enabled = true;
          }
          RightImage.spriteName = nextRightImageName;
          tweenRightImage = TweenType.From;
          CharacterTweenPosition (RightImage, tweenRightImage);
        }

      } else {
        tweenRightImage = TweenType.None;
      }
    }

    if (tweenLeftImage != TweenType.None && ! LeftImage.GetComponent<TweenPosition>().isActiveAndEnabled) {
      if (tweenLeftImage == TweenType.To) {
        LeftImage.spriteName = nextLeftImageName;
        tweenLeftImage = TweenType.From;
        CharacterTweenPosition (LeftImage, tweenLeftImage);
      } else {
        tweenLeftImage = TweenType.None;
        // The left character resumes the scale pulse once it has slid back in.
        CharacterTweenScale (LeftImage, true);
      }
    }
  }
}
