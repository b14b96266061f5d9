/*
 * Switches the fever visuals. Turning fever on shows the object, fades in the background and plays
 * the logo. Turning it off hides the object and fades out the background.
 */
using UnityEngine;

public class FeverUI : MonoBehaviour 
{
    public GameObject FeverObject;
    public FeverBGAnim FeverBGAnim;
    public FeverLogoAnim FeverLogoAnim;

    public bool IsFeverModeActive { get; private set; }

	// Use this for initialization
	void Awake () 
    {
        IsFeverModeActive = false;
        FeverObject.SetActive(false);
	}
    
    public void SetFeverMode(bool active)
    {
        // Setting the mode it already has does nothing, so the animations are not restarted.
        if (IsFeverModeActive != active)
        {
            IsFeverModeActive = active;
            FeverObject.SetActive(active);
            if ( FeverObject.activeSelf )
            {
                FeverBGAnim.FadeIn();
                FeverLogoAnim.Play(true);
            }
            else
            {
                FeverBGAnim.FadeOut();
            }
        }
    }
}
