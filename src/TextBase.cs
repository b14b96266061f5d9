/*
 * Shows an assigned text entry's content in a label.
 */
using UnityEngine;

public class TextBase : MonoBehaviour
{
  public UILabel ContentLabel;
  private BaseText text;

  public BaseText BaseText
  {
    set
    {
      this.text = value;
      this.ContentLabel.text = this.text.Content;
    }
  }
}
