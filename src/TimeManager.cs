/*
 * Tracks elapsed play time against MaxTime and advances it only while started and not in fever. It
 * fires OnEnterHurryUpTime once when the whole seconds left reach the hurry-up threshold. When
 * time runs out during play it asks PhaseManager to force time-over. PhaseManager controls it
 * through StartTimer, SetPause, ResetPause and ContinueTimer.
 */
using UnityEngine;

public class TimeManager : SimpleSingleton<TimeManager>
{
    private float currentTime;
    public float MaxTime = 60.0f;
    public float TimeForHurryUp = 5.0f;
    private bool EnteredHurryUpTime;

    public bool IsTimerStarted { get; private set; }
    public bool IsPause { get; private set; }

    public System.Action OnEnterHurryUpTime;
    /// <summary>
    /// Number of continues used, raised by ContinueTimer.
    /// </summary>
    public int ContinueCounter = 0;

    public float GetTimeRatio
    {
        // Example: 15 of 60 seconds elapsed gives 0.75.
        get { return (1.0f - (currentTime / MaxTime)); }
    }

    public float GetRemainingTime
    {
        get { return MaxTime - currentTime; }
    }

    public float GetRemainingTimeAsInt
    {
        get { return Mathf.FloorToInt(GetRemainingTime); }
    }

    public void StartTimer()
    {
        IsTimerStarted = true;
        IsPause = false;
    }

    public void SetPause()
    {
        IsTimerStarted = false;
        IsPause = true;
    }
    public void ResetPause()
    {
        IsPause = false;
    }

    public void ContinueTimer(float AddTime = 10.0f)
    {
        ContinueCounter++;
        IsTimerStarted = false;
        EnteredHurryUpTime = false;
        // Example: MaxTime 60 and AddTime 10 set elapsed time to 50, leaving 10 s. The hurry-up
        // event is rearmed and the timer waits for StartTimer.
        currentTime = MaxTime-AddTime;
    }

    public bool CanUpdateTimer()
    {
        // フィーバー中はタイマー更新を停止
        if (IsTimerStarted == false) return false;
        if (SimpleSingleton<FeverController>.GetInstance.IsInFever) return false;
        return true;
    }

	// Update is called once per frame
    void Update()
    {
        if (CanUpdateTimer())
        {
            currentTime += Time.deltaTime;
            // Clamped so the remaining time never goes below zero.
            currentTime = Mathf.Min(currentTime, MaxTime);
        }

        // Runs even while the timer is stopped. With the threshold at 5, it fires once the
        // remaining time drops below 6.0, because floor(5.9) is 5.
        if (!EnteredHurryUpTime && GetRemainingTimeAsInt <= Mathf.FloorToInt(TimeForHurryUp))
        {
            if (OnEnterHurryUpTime != null) OnEnterHurryUpTime();
            EnteredHurryUpTime = true;
        }

        // Checked every frame, so if ForceTimeOver declines it is called again later.
        if (SimpleSingleton<PhaseManager>.GetInstance.IsGameRunning() && GetRemainingTime <= 0)
        {
            SimpleSingleton<PhaseManager>.GetInstance.ForceTimeOver();
        }
    }
}
