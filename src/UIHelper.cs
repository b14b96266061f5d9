/*
 * Converts screen-fraction rectangles and positions into pixels for immediate-mode GUI buttons and
 * labels. It also scales pixel sizes against a 1280-high reference layout and turns mouse
 * coordinates into offsets from the screen centre.
 */
using UnityEngine;

public static class UIHelper
{
  public static bool Button(Rect buttonSizeRatio, string text)
  {
    Rect rectFromRatio = UIHelper.GetRectFromRatio(buttonSizeRatio);
    return GUI.Button(rectFromRatio, text);
  }

  public static void Label(Rect labelSizeRatio, string labelText)
  {
    Rect rectFromRatio = UIHelper.GetRectFromRatio(labelSizeRatio);
    GUI.Label(rectFromRatio, labelText);
  }

  public static float AdaptPixelToWidth(int widthPixel)
  {
    float num1 = 0.5625f;
    float num2 = (float) Screen.width / (float) Screen.height;
    // 0.5625 is 9/16. At 1080×1920 the ratios match and 100 px stays 100, while at 1440×1920
    // (ratio 0.75) it becomes 75.
    return (float) widthPixel * (num1 / num2);
  }

  public static float AdaptPixelToHeight(int heightPixel)
  {
    // Example: 100 px on a 1920-high screen gives 100 / 1280 × 1920 = 150.
    return (float) heightPixel / 1280f * (float) Screen.height;
  }

  public static float GetAbsoluteWidth(float widthRatio)
  {
    return widthRatio * (float) Screen.width;
  }

  public static float GetAbsoluteHeight(float heightRatio)
  {
    return heightRatio * (float) Screen.height;
  }

  public static Vector2 GetPosFromRatio(Vector2 ratioCoord)
  {
    Vector2 zero = Vector2.zero;
    zero.x = UIHelper.GetAbsoluteWidth(ratioCoord.x);
    zero.y = UIHelper.GetAbsoluteHeight(ratioCoord.y);
    return zero;
  }

  public static Rect GetRectFromRatio(Rect ratioRect)
  {
    Rect rect = new Rect(ratioRect);
    // x and width scale by screen width, y and height by screen height. For example, (0.1, 0.2,
    // 0.5, 0.1) on 1000×800 gives (100, 160, 500, 80).
    rect.Set(UIHelper.GetAbsoluteWidth(ratioRect.xMin), UIHelper.GetAbsoluteHeight(ratioRect.yMin), UIHelper.GetAbsoluteWidth(ratioRect.width), UIHelper.GetAbsoluteHeight(ratioRect.height));
    return rect;
  }

  public static Vector3 GetPixelPosFromMousePos(Vector3 mousePos)
  {
    Vector3 zero = Vector3.zero;
    zero.x = mousePos.x - (float) Screen.width * 0.5f;
    zero.y = mousePos.y - (float) Screen.height * 0.5f;
    // Example: (700.4, 300.6) on 1280×720 gives (60.4, -59.4), which rounds to (60, -59). z stays
    // 0.
    zero.x = Mathf.Round(zero.x);
    zero.y = Mathf.Round(zero.y);
    return zero;
  }
}
