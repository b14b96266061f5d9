/*
 * Pause entry point. A click opens the pause dialog only while the game timer is running. When the
 * app is sent to the background outside the TimerOver and Result phases, it is treated as a click.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    public PauseDialog pauseDialog;

    public void ButtonClicked()
    {
		if (SimpleSingleton<TimeManager>.GetInstance.IsTimerStarted)
		{
            pauseDialog.StartPause();
		}
	}
	void OnApplicationPause(bool flag)
	{
		// flag is true when the app is being paused. Resume events and the end-of-game phases
		// never open the dialog.
		if(SimpleSingleton<PhaseManager>.GetInstance.stateMachine.GetState() !=(int)PhaseManager.Phases.TimerOver 
           && SimpleSingleton<PhaseManager>.GetInstance.stateMachine.GetState() != (int)PhaseManager.Phases.Result
           && flag)
		{
			ButtonClicked();
		}
	}
}
