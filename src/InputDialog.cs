/*
 * A localized text-entry dialog. InputDialogOpen fills the labels, sets the character limit and
 * stores the confirm and cancel callbacks. Enabling the object plays the opening tweens. Every
 * edit to the input goes through DeleteEmoji. OK runs the confirm callback without closing the
 * dialog. Cancel runs the cancel callback, plays the tweens in reverse, and hides the dialog when
 * the fade ends.
 */
using UnityEngine;

public class InputDialog : MonoBehaviour
{
    public UIInput TextInput;
    public TweenAlpha TweenAlpha;
    public TweenScale TweenScale;
    public UILabel Label1;
    public UILabel Label2;
    public UILabel TitleLabel;
    public UISprite ConfirmButton;
    public UISprite CloseButton;
    public GameObject SelectPanel;
	public OnlineInitialize OnlineInitializeObj;

    /// <summary>
    /// Set by each InputDialogOpen call, which replaces any earlier callback. Null is allowed and
    /// skipped when the dialog is confirmed or cancelled.
    /// </summary>
    private System.Action Confirmd;
    private System.Action Canceled;

    void Start()
    {
        // The value is written back only when stripping changed it. The change event that write
        // raises then finds nothing to remove, so the write happens only once.
        EventDelegate.Add(TextInput.onChange, () => {
            string copy = DeleteEmoji(TextInput.value);
            if (copy != TextInput.value) {
                TextInput.value = copy;
            }
       });
    }	
    void CloseTween()
    {
        TweenAlpha.PlayReverse();
        TweenScale.PlayReverse();
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// Opening animation. It plays every time the object is activated, so callers show the dialog
    /// with SetActive(true) after InputDialogOpen.
    /// </summary>
    void OnEnable()
    {
        TweenAlpha.PlayForward();
        TweenScale.PlayForward();
    }
    void OKClicked()
    {
        if (Confirmd != null)
        {
            Confirmd();
        }
        TELDAZASoundMaster.OK();
    }
    public void CancelClicked()
    {
        if (Canceled != null)
        {
            Canceled();
        }
        TELDAZASoundMaster.Cancel();
        // Set rather than Add replaces any earlier finish handler. The handler is installed before
        // CloseTween so it is in place when the reverse tween ends.
        EventDelegate.Set(TweenAlpha.onFinished, () =>
        {
            // Alpha 0 means the reverse (fade-out) has just finished, not the forward open.
            if(TweenAlpha.value == 0)
            {
                gameObject.SetActive(false);
				// If SelectPanel is assigned, OnlineInitializeObj must be assigned too, because it
				// is used here without a null check.
				if (SelectPanel != null) {
					OnlineInitializeObj.setStateSelectionDialog ();
					SelectPanel.SetActive (true);
				}
            }
        });
        CloseTween();
    }
    /// <summary>
    /// Labels are localization keys, not display text. The dialog is not activated here.
    /// </summary>
    public void InputDialogOpen(string title, string key1,string key2, System.Action func, System.Action cancelFunc,int charLimit)
    {
        Vector3 pos = TextInput.transform.localPosition; 
        TextInput.characterLimit = charLimit;
        Label1.text = Localization.Get(key1);
        Label2.text = Localization.Get(key2);
        TitleLabel.text = Localization.Get(title);
        Confirmd = func;
        Canceled = cancelFunc;
    }
    // 絵文字除去
    private string DeleteEmoji(string original) {
        char[] deleteChars = new char[] {
            '⌚', '⌛', '⏰', '⏳', '☀', '☁', '☎', '☔', '☕',
            '☝', '☺', '♨', '⚓', '⚠', '⚡', '⚽', '⚾', '⛄', '⛅', '⛪',
            '⛲', '⛵', '⛳', '⛺', '⛽', '✂', '✉', '✏', '✒', '✈', '✊',
            '✋', '✌', '✨', '❄', '❤', '⬆', '⬇', '⬅', '➡', '↗', '↖',
            '↘', '↙', '↔', '↕', '◀', '▶', '↩', '↪', 'ℹ', '⏪', '⏩',
            '⏫', '⏬', '⤵', '⤴', '♿', 'Ⓜ', '㊙', '㊗', '⛔', '✳', '❇',
            '❎', '✅', '✴', '➿', '♻', '♈', '♉', '♊', '♋', '♌', '♍',
            '♎', '♏', '♐', '♑', '♒', '♓', '⛎', '©', '®', '™', '❌',
            '‼', '⁉', '❗', '❓', '❕', '❔', '⭕', '✖', '➕', '➖', '➗',
            '♠', '♥', '♣', '♦', '✔', '☑', '➰', '〰',
            '〽', '◼', '◻', '◾', '◽', '▪', '▫', '⚫', '⚪', '⬜', '⬛', '⭐'
        };
 
        string strUtf32 = string.Empty; //ターゲットの文字 UTF32文字列
        char[] arrChar = original.ToCharArray();
        string _string = string.Empty;
        // Builds the result one UTF-16 unit at a time. Whole surrogate pairs are dropped, as are
        // digit or '#' keycap sequences, listed symbols and U+FE0F. Example: "a😀1⃣b" becomes "ab".
        for (int i = 0; i < arrChar.Length; i++)
        {
            int intUtf32 = (int)arrChar[i];
            strUtf32 += intUtf32.ToString("x2") + " ";
 
            // サロゲートペア
            if (0xd800 <= intUtf32 && intUtf32 <= 0xdbff)
            {
                int lowSurrogate = (i + 1 < arrChar.Length) ? (int)arrChar[i + 1] : 0;
                // Skips the low surrogate as well, so neither half of a character outside the BMP
                // is appended.
                i++;
            }
            // チェック対象
            else
            {
                // 数字の範囲内かチェック
                if ((0x30 <= intUtf32 && intUtf32 <= 0x39) || intUtf32 == 0x23)
                {
                    int judgeChar = (i + 1 < arrChar.Length) ? (int)arrChar[i + 1] : 0;
                    // U+20E3 is the combining enclosing keycap. A digit or '#' followed by it is
                    // dropped together with it.
                    if (judgeChar == 0x20E3)
                    {
                        i += 1;
                        continue;
                    }
                }
                // 除去対象
                // 除去文字が含まれる、もしくはこの範囲内
                char inputChar = (char)intUtf32;
                string input = inputChar.ToString() ;
                // The character is kept only if it is absent from deleteChars and is not the
                // U+FE0F variation selector.
                if ( input.IndexOfAny(deleteChars) == -1  && intUtf32 != 0xfe0f){ _string += input; } 
            }
        }
        return _string;
    }
}
