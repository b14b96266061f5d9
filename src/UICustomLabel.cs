/*
 * Extends the NGUI label with a style preset chosen by Type. RefreshStyle maps each preset to a
 * static setter that writes some of these: font size, effect style, colors, effect distance,
 * gradient flag, and in some presets a font loaded through ResourceLoader. Awake applies the
 * preset once, and RefreshStyle can be called again after Type changes. Each setter writes only
 * the properties it lists, so anything else keeps its earlier value, while Reset writes every
 * property any preset touches.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI UICustomLabel")]
[ExecuteInEditMode]
public class UICustomLabel : UILabel
{
  private UICustomLabel.TextType mType;

  public UICustomLabel.TextType Type
  {
    get
    {
      return this.mType;
    }
    set
    {
      this.mType = value;
    }
  }

  protected override void Awake()
  {
    // The preset is applied before base.Awake, so the label's own setup already sees the preset's
    // values.
    UICustomLabel.RefreshStyle(this);
    base.Awake();
  }

  public static void RefreshStyle(UICustomLabel label)
  {
    // None, and any value outside the enum, leave the label unchanged.
    switch (label.Type)
    {
      case UICustomLabel.TextType.None:
        break;
      case UICustomLabel.TextType.Title:
        UICustomLabel.SetStyle_Title(label);
        break;
      case UICustomLabel.TextType.Content:
        UICustomLabel.SetStyle_Content(label);
        break;
      case UICustomLabel.TextType.Menu:
        UICustomLabel.SetStyle_Menu(label);
        break;
      case UICustomLabel.TextType.PuzzleMenuLarge:
        UICustomLabel.SetStyle_PuzzleMenu_Large(label);
        break;
      case UICustomLabel.TextType.PuzzleMenuMiddle:
        UICustomLabel.SetStyle_PuzzleMenu_Middle(label);
        break;
      case UICustomLabel.TextType.PuzzleMenuSmall:
        UICustomLabel.SetStyle_PuzzleMenu_Small(label);
        break;
      case UICustomLabel.TextType.MenuTitle:
        UICustomLabel.SetStyle_MenuTitle(label);
        break;
      case UICustomLabel.TextType.MenuContent:
        UICustomLabel.SetStyle_MenuContent(label);
        break;
      case UICustomLabel.TextType.MenuText1:
        UICustomLabel.SetStyle_MenuText1(label);
        break;
      case UICustomLabel.TextType.MenuText2:
        UICustomLabel.SetStyle_MenuText2(label);
        break;
      case UICustomLabel.TextType.ShopItemText:
        UICustomLabel.SetStyle_ShopItemText(label);
        break;
      case UICustomLabel.TextType.CalendarNomal:
        UICustomLabel.SetStyle_CalendarNomal(label);
        break;
      case UICustomLabel.TextType.CalendarSunday:
        UICustomLabel.SetStyle_CalendarSunday(label);
        break;
      case UICustomLabel.TextType.CalendarSaturday:
        UICustomLabel.SetStyle_CalendarSaturday(label);
        break;
      case UICustomLabel.TextType.BaseDText:
        UICustomLabel.SetStyle_BaseDText(label);
        break;
      case UICustomLabel.TextType.CardDetailState:
        UICustomLabel.SetStyle_CardDetailState(label);
        break;
      case UICustomLabel.TextType.CardDetailStateValue:
        UICustomLabel.SetStyle_CardDetailStateValue(label);
        break;
      case UICustomLabel.TextType.Reset:
        UICustomLabel.ResetStyle(label);
        break;
      default:
        break;
    }
  }

  private static void ResetStyle(UICustomLabel label)
  {
    // Covers every property that any preset here writes (size, effect, effect distance, both
    // colors, font and gradient), so applying Reset undoes any earlier preset.
    label.fontSize = 35;
    label.effectStyle = UILabel.Effect.None;
    label.effectDistance = new Vector2(1f, 1f);
    label.effectColor = new Color(1f, 1f, 1f);
    label.color = new Color(1f, 1f, 1f);
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
    label.applyGradient = false;
  }

  private static void SetStyle_Title(UICustomLabel label)
  {
    // Title, Content and Menu change only size, outline, gradient and font. Their text color,
    // outline color and outline distance depend on whatever was set before.
    label.fontSize = 40;
    label.effectStyle = UILabel.Effect.Outline;
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_Content(UICustomLabel label)
  {
    label.fontSize = 25;
    label.effectStyle = UILabel.Effect.Outline;
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_Menu(UICustomLabel label)
  {
    label.fontSize = 50;
    label.effectStyle = UILabel.Effect.Outline;
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_PuzzleMenu_Large(UICustomLabel label)
  {
    label.fontSize = 55;
    label.effectStyle = UILabel.Effect.Outline;
    // Colors are channel fractions in 0–1, so 0.4705882 is 120/255. The large and middle puzzle
    // presets share this outline color and differ only in size and outline distance.
    label.effectColor = new Color(0.01960784f, 0.4705882f, 0.7254902f);
    label.effectDistance = new Vector2(3f, 3f);
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_PuzzleMenu_Middle(UICustomLabel label)
  {
    label.fontSize = 40;
    label.effectStyle = UILabel.Effect.Outline;
    label.effectColor = new Color(0.01960784f, 0.4705882f, 0.7254902f);
    label.effectDistance = new Vector2(2f, 2f);
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_PuzzleMenu_Small(UICustomLabel label)
  {
    label.fontSize = 26;
    label.effectStyle = UILabel.Effect.Outline;
    // Small uses the same outline color as MenuText1 and MenuText2, not the blue one of the larger
    // puzzle presets.
    label.effectColor = new Color(0.9294118f, 0.3764706f, 0.509804f);
    label.effectDistance = new Vector2(2f, 2f);
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_MenuContent(UICustomLabel label)
  {
    label.fontSize = 40;
    label.effectStyle = UILabel.Effect.None;
    label.applyGradient = false;
    // Written as n/255 fractions, for example 15/255 ≈ 0.059 for red. With no outline, the effect
    // color and distance are left untouched.
    label.color = new Color((float) (15.0 / 255.0), 104f / 255f, 126f / 255f);
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_MenuText1(UICustomLabel label)
  {
    label.fontSize = 35;
    label.effectStyle = UILabel.Effect.Outline;
    label.effectColor = new Color(0.9294118f, 0.3764706f, 0.509804f);
    label.effectDistance = new Vector2(2f, 2f);
    label.applyGradient = false;
    // MenuText1 and MenuText2 differ only in font size, 35 against 40.
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_MenuText2(UICustomLabel label)
  {
    label.fontSize = 40;
    label.effectStyle = UILabel.Effect.Outline;
    label.effectColor = new Color(0.9294118f, 0.3764706f, 0.509804f);
    label.effectDistance = new Vector2(2f, 2f);
    label.applyGradient = false;
    label.trueTypeFont = ResourceLoader.Get<Font>("Fonts/FOT-HummingStd-B");
  }

  private static void SetStyle_ShopItemText(UICustomLabel label)
  {
    // Sets neither size nor font, so those keep the label's own values.
    label.effectStyle = UILabel.Effect.None;
    label.color = new Color(0.0f, (float) (100.0 / 255.0), (float) (128.0 / 255.0));
    label.applyGradient = false;
  }

  private static void SetStyle_MenuTitle(UICustomLabel label)
  {
    // Unlike the other outlined menu presets, this one sets no font, and it forces white text
    // under a colored outline.
    label.fontSize = 55;
    label.effectStyle = UILabel.Effect.Outline;
    label.effectColor = new Color(0.9607843f, (float) (124.0 / 255.0), (float) (165.0 / 255.0));
    label.effectDistance = new Vector2(3f, 3f);
    label.applyGradient = false;
    label.color = Color.white;
  }

  private static void SetStyle_CalendarNomal(UICustomLabel label)
  {
    // Also sets no font. The Sunday and Saturday presets reuse these settings and change only the
    // text color.
    label.fontSize = 25;
    label.applyGradient = false;
    label.effectStyle = UILabel.Effect.Outline;
    label.effectDistance = new Vector2(3f, 3f);
    label.color = Color.white;
    // 0.627451 is 160/255 on every channel, a neutral gray outline.
    label.effectColor = new Color(0.627451f, 0.627451f, 0.627451f);
  }

  private static void SetStyle_BaseDText(UICustomLabel label)
  {
    // Same values as CardDetailStateValue. Neither preset sets a font.
    label.fontSize = 20;
    label.applyGradient = false;
    label.effectStyle = UILabel.Effect.None;
    label.color = new Color((float) (135.0 / 255.0), 82f / 255f, 22f / 255f);
  }

  private static void SetStyle_CalendarSunday(UICustomLabel label)
  {
    // Order matters: the shared calendar style writes white text first, so the red has to be set
    // afterwards.
    UICustomLabel.SetStyle_CalendarNomal(label);
    label.color = Color.red;
  }

  private static void SetStyle_CalendarSaturday(UICustomLabel label)
  {
    UICustomLabel.SetStyle_CalendarNomal(label);
    // As with Sunday, blue has to be set after the shared style's white.
    label.color = Color.blue;
  }

  private static void SetStyle_CardDetailState(UICustomLabel label)
  {
    // The outline is white around colored text, the reverse of MenuTitle.
    label.fontSize = 21;
    label.applyGradient = false;
    label.effectStyle = UILabel.Effect.Outline;
    label.color = new Color(0.8745098f, 0.372549f, 0.5019608f);
    label.effectColor = new Color(1f, 1f, 1f);
  }

  private static void SetStyle_CardDetailStateValue(UICustomLabel label)
  {
    label.fontSize = 20;
    label.applyGradient = false;
    label.effectStyle = UILabel.Effect.None;
    label.color = new Color((float) (135.0 / 255.0), 82f / 255f, 22f / 255f);
  }

  /// <summary>
  /// Members take implicit values 0 to 18 in declaration order, which differs from the switch
  /// order, so inserting a member shifts every later value.
  /// </summary>
  public enum TextType
  {
    None,
    Title,
    Content,
    Menu,
    PuzzleMenuLarge,
    PuzzleMenuMiddle,
    PuzzleMenuSmall,
    MenuContent,
    MenuText1,
    MenuText2,
    MenuTitle,
    ShopItemText,
    CalendarNomal,
    CalendarSunday,
    CalendarSaturday,
    BaseDText,
    CardDetailState,
    CardDetailStateValue,
    Reset,
  }
}
