/*
 * Bounces the time-up label from y -800 to 0 over 0.7 seconds. iTween calls applyValue by name on
 * each step. ResetAnim, also run from Awake, puts the label back at the hidden position.
 */
using UnityEngine;

public class TimeUpAnim : MonoBehaviour
{
    public GameObject timeUpLabel;
    float hideY = - 800f;
    float duration = 0.7f;

    void Awake()
    {
        ResetAnim();
    }

	public void ResetAnim()
    {
        timeUpLabel.transform.localPosition = new Vector3(0, hideY, 0);
	}

    public void Play()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", hideY, "to", 0,
            "easetype", iTween.EaseType.easeOutBounce, "time", duration, "looptype",
            iTween.LoopType.none, "delay", 0, "onupdate", "applyValue",
            "oncomplete", "completeShow"));
    }

    public void applyValue(float y)
    {
        timeUpLabel.transform.localPosition = new Vector3(0, y, 0);
    }
}
