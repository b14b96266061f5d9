/*
 * Scrolls one label leftward across a prompt panel like a ticker, showing messages from
 * TELDAZAUser.TextLists. On each Update it first sorts the list once into dated and undated entry
 * indices. It then moves the visible label and hides it once its right end plus the gap passes the
 * panel's left edge. After that it launches the next message at the panel's right side whenever
 * the label has cleared that point.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextPromptController : SimpleSingleton<TextPromptController>
{
  public float SpaceBetweenTexts = 30f;
  public float TextSpeed = 1f;
  private static string loadingText = "loading...";
  public GameObject MoveText;
  public Transform TextHolder;
  public UIWidget PromptPanel;
  private TextPromptController.TextObj textObj;
  private int currentMessageIndex;
  private bool loaded;
  private List<int> startDateList;
  private List<int> contentList;

  private void Awake()
  {
    this.textObj = new TextPromptController.TextObj();
    this.textObj.Text = this.MoveText;
    this.textObj.TextLabel = this.MoveText.GetComponent<UILabel>();
    this.textObj.TextLabel.text = TextPromptController.loadingText;
    this.textObj.TextTransform = this.MoveText.transform;
    // The lists are still unset here, but loaded is false, so the first message can only be the
    // loading text.
    this.launchText();
    this.startDateList = new List<int>();
    this.contentList = new List<int>();
    this.loaded = false;
  }

  private Vector3 getStartPosition()
  {
    Vector3 localPosition = this.PromptPanel.transform.localPosition;
    localPosition.x += this.PromptPanel.width / 2f;
    // The vertical position is fixed at -4, and only x depends on the panel.
    localPosition.y = -4f;
    return localPosition;
  }

  private Vector3 getEndPosition()
  {
    Vector3 localPosition = this.PromptPanel.transform.localPosition;
    localPosition.x -= this.PromptPanel.width / 2f;
    localPosition.y = -4f;
    return localPosition;
  }

  private float getEndXPositionOfText(TextPromptController.TextObj textContainer)
  {
    float x = textContainer.TextTransform.localPosition.x;
    // Treats the label's local x as its left edge, so the result is where the printed text ends on
    // the right.
    return x + textContainer.TextLabel.printedSize.x;
  }

  private string getNextMessage()
  {
    int messageCount = this.getMessageCount();
    if (messageCount == 0)
      return TextPromptController.loadingText;
    // Once the index passes the whole list, it restarts at 0 and the loading text is shown for one
    // pass.
    if (messageCount < 0 || this.currentMessageIndex >= messageCount)
    {
      this.currentMessageIndex = 0;
      return TextPromptController.loadingText;
    }
    if (this.loaded)
    {
      if (this.startDateList.Count > 0 && this.currentMessageIndex < this.startDateList.Count)
        return TELDAZAUser.TextLists[this.startDateList[this.currentMessageIndex++]].Content;
      if (this.contentList.Count > 0)
      {
        // When the dated entries are used up, one random undated entry is shown and the index
        // returns to 0, so the dated run starts over.
        this.currentMessageIndex = 0;
        int index = Random.Range(0, this.contentList.Count);
        return TELDAZAUser.TextLists[this.contentList[index]].Content;
      }
    }
    return TextPromptController.loadingText;
  }

  private int getMessageCount()
  {
    return TELDAZAUser.TextLists.Count;
  }

  private string getMessage(int index)
  {
    if (index < 0)
      return string.Empty;
    // Returns an empty string for any index outside the list.
    return index >= this.getMessageCount() ? string.Empty : TELDAZAUser.TextLists[index].Content;
  }

  private void launchText()
  {
    if (this.textObj == null)
      return;
    string nextMessage = this.getNextMessage();
    // An empty message leaves the label where it is, so the next frame tries again.
    if (nextMessage.Length == 0)
      return;
    this.textObj.TextLabel.text = nextMessage;
    this.textObj.TextTransform.localPosition = this.getStartPosition();
    this.textObj.Text.SetActive(true);
  }

  private void stopText(TextPromptController.TextObj runningText)
  {
    runningText.Text.SetActive(false);
    runningText.TextLabel.text = string.Empty;
  }

  private void updateCheckNewText()
  {
    float xpositionOfText = this.getEndXPositionOfText(this.textObj);
    // Example: with the panel at x 0 and width 600, the left edge is -300. With a gap of 30, a new
    // message starts once the text's right end is left of -330.
    if ((double) xpositionOfText + (double) this.SpaceBetweenTexts >= (double) this.getEndPosition().x)
      return;
    this.launchText();
  }

  private void updateRunningTexts()
  {
    if (this.textObj == null || this.textObj.Text == null || !this.textObj.Text.activeSelf)
      return;
    // TextSpeed is in local units per second, since it is scaled by deltaTime.
    this.textObj.TextTransform.localPosition += Vector3.left * this.TextSpeed * Time.deltaTime;
    if ((double) this.getEndXPositionOfText(this.textObj) + (double) this.SpaceBetweenTexts >= (double) this.getEndPosition().x)
      return;
    // The label is only hidden here. It stays at its position, so updateCheckNewText relaunches it
    // in this same frame.
    this.stopText(this.textObj);
  }

  private void checkTextLists()
  {
    if (TELDAZAUser.TextLists.Count <= 0 || this.loaded)
      return;
    for (int index = 0; index < TELDAZAUser.TextLists.Count; ++index)
    {
      // Entries with a start year above 2000 go to the ordered list. Older ones, including an
      // unset DateTime.MinValue, go to the random pool.
      if (TELDAZAUser.TextLists[index].StartDate.Year > 2000)
        this.startDateList.Add(index);
      else
        this.contentList.Add(index);
    }
    // Once loaded is set, later additions to TextLists are never sorted into either list.
    this.loaded = true;
  }

  private void Update()
  {
    this.checkTextLists();
    this.updateRunningTexts();
    this.updateCheckNewText();
  }

  private class TextObj
  {
    public GameObject Text;
    public UILabel TextLabel;
    public Transform TextTransform;
  }
}
