using UnityEngine;

/// <summary>
/// Shows the time-up banner. LaunchTimeUp plays only when the object is inactive, so repeated calls
/// do not restart it. TimeUpReset hides it and repositions the label.
/// </summary>
public class TimeUpPanel : MonoBehaviour {

    public GameObject TimeUpObject;
    public TimeUpAnim TimeUpAnim;

    public void TimeUpReset()
    {
        TimeUpObject.SetActive(false);
        TimeUpAnim.ResetAnim();
    }

    public void LaunchTimeUp()
    {
        if (TimeUpObject.activeSelf == false)
        {
            TimeUpObject.SetActive(true);
            TimeUpAnim.Play();
        }
    }

}
