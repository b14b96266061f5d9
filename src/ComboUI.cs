/*
 * Shows the combo count on a label and plays the combo animation only when the count rises. The
 * overload that takes a position also moves the popup under the puzzle UI camera and copies that
 * camera's layer onto the popup's objects. SetComboTimer passes the remaining time ratio straight
 * to the animation.
 */
using UnityEngine;

public class ComboUI : MonoBehaviour
{
    public UILabel ComboLabel;
    public ComboAnim ComboAnim;

    /// <summary>
    /// Last count shown, so a new value can be checked for an increase.
    /// </summary>
    int lastValue;

    public void SetComboCount(int combo, Vector3 position)
    {
        SetComboCount(combo);

        // レイヤー設定
        int layer = SimpleSingleton<PuzzleUIManager>.GetInstance.UICamera.gameObject.layer;
        gameObject.layer = layer;
        ComboLabel.gameObject.layer = layer;
        ComboAnim.comboTitle.gameObject.layer = layer;

        transform.parent = SimpleSingleton<PuzzleUIManager>.GetInstance.UICamera.transform;
        transform.position = position;
        
        // レイヤー設定が反映してないことがあるので
        gameObject.SetActive(false);
        // The off-then-on toggle comes after the layer and parent changes so that it picks them
        // up.
        gameObject.SetActive(true);
    }

    public void SetComboCount(int combo)
    {
        ComboLabel.text = combo.ToString();
        // Only an increase plays the animation. An equal or lower count, such as a reset to 0,
        // only updates the text.
        if (lastValue < combo)
        {
            ComboAnim.Play();
        }
        lastValue = combo;
    }

    public void SetComboTimer(float timeRatioLeft)
    {    
        ComboAnim.SetComboTimer(timeRatioLeft);
    }
}
