/*
 * Runs the fever cycle as a singleton. Match points fill a gauge, and a full gauge starts fever
 * with its music, background and per-hex effects, after which Update counts the fever timer down
 * each frame. When the timer runs out, control passes to the board's chain bomb mode, and
 * EndChainBombMode later ends fever through StopFever. Outside fever, Update slowly drains the
 * gauge while the game runs. Points and time share FeverGaugeTop: it shows points outside fever
 * and remaining time inside it.
 */
using UnityEngine;
using System;

public class FeverController : SimpleSingleton<FeverController> {

	// 減らすスピード
    public float TimeToLostPointRate=1f;
	// スキルパワーを入手すると増える数値
    public float PointForFever=100f;
	// フィーバーパートの時間、この時間を使い果たすとChainBombModeに行く
    public float FeverTime=10f;
	
	public bool IsInFever;
	public bool IsChainBombMode;
	
	private float currentPoint;
	private float timer;
	
	private int currentCount;

    public FeverController()
    {
    }

	public int FeverCount {
		get {
			return currentCount;
		}
	}

	public void backgroundAnim(bool appear){
		TweenAlpha ta = SimpleSingleton<PuzzleUIManager>.GetInstance.FeverBackground.GetComponent<TweenAlpha>();
		if(ta){
			// Fades in from alpha 0 to 1, or out from 1 to 0, over 0.2 seconds. On fade-out the
			// object is also disabled after 0.5 seconds, once the tween is done.
			ta.from = appear ? 0f : 1f;
			ta.to = appear ? 1f : 0f;
			ta.duration = .2f;
			ta.ResetToBeginning();
		}
		SimpleSingleton<PuzzleUIManager>.GetInstance.FeverBackground.SetActive(true);
		if(!appear){
			SimpleSingleton<PuzzleUIManager>.GetInstance.FeverBackground.GetComponent<AutoDisable>().SetTimedDisable(0.5f);
		}
		if(ta)
			ta.PlayForward();
	}
	
	
	
	public void DoubleFeverTime() {
		// A running fever keeps its remaining share. For example, timer 4 with FeverTime 10
		// becomes 14, and FeverTime becomes 20 for the gauge and for later fevers.
		if ( timer > 0f ) {
			timer += FeverTime;
		}
		FeverTime *= 2f;
	}
	
	
	public void AddFeverPoint(float addPoint=1f) {
		if (!IsInFever) {
		    // Points are ignored during fever. The display is capped at PointForFever, while
		    // currentPoint may overshoot until it resets to 0.
		    currentPoint += addPoint;
		    SimpleSingleton<UIManager>.GetInstance.FeverGaugeTop.SetFeverGauge(Math.Min(currentPoint, PointForFever), PointForFever, 0.3f);
		    if(currentPoint >= PointForFever) {
		        LaunchFever();
		        currentPoint = 0;
		    }
		}
	}
	
	public void AddFeverPointSkill(float addPoint) {
		if (!IsInFever) {
			AddFeverPoint(addPoint);
		}
		else {
			// In fever, points become seconds in proportion: 50 points with PointForFever 100 and
			// FeverTime 10 add 5 seconds.
			timer += (( addPoint / PointForFever ) * FeverTime);
		}
	}
    
    public void ResetFeverPoint() {
		currentPoint = 0;
		SimpleSingleton<UIManager>.GetInstance.FeverGaugeTop.SetFeverGauge( 0f, PointForFever, 0.3f);
    }
	
	public void FullFeverPoint(){
		currentPoint = PointForFever;
		SimpleSingleton<UIManager>.GetInstance.FeverGaugeTop.SetFeverGauge( PointForFever, PointForFever, 0.3f);
	}
	
	public void LaunchFever() {
		if(!IsInFever) {
			SimpleSingleton<UIManager>.GetInstance.FeverUI.SetFeverMode(true);
			IsInFever = true;
			
            SoundMaster.PlayMusic( "BGM/BGM05", true );
			
			timer = FeverTime;
			
			backgroundAnim(true);
			
			for(int i=0; i<SimpleSingleton<Board>.GetInstance.ClickableZones.Count; i++) {
				for (int j=0; j<SimpleSingleton<Board>.GetInstance.ClickableZones[i].Count; j++) {
					SimpleSingleton<Board>.GetInstance.ClickableZones[i][j].GetComponent<HexBackground>().LaunchFeverEffect();
				}
			}
            // Counted once per launch; PlayInformation.Update copies it into fever_count for quest
            // bonuses.
            currentCount++;
		}
	}
	
	void StartChainBombMode() {
		IsChainBombMode = true;
		SimpleSingleton<Board>.GetInstance.StartChainBombMode();
	}
	
	public void EndChainBombMode() {
		IsChainBombMode = false;
		StopFever();
	}
	
	public void StopFever() {
       // The music switches back and the gauge is emptied even when no fever was running.
       SoundMaster.PlayMusic( "BGM/BGM04", true );
		if(IsInFever) {
			SimpleSingleton<UIManager>.GetInstance.FeverUI.SetFeverMode(false);
			IsInFever = false;
			
			backgroundAnim(false);
			

			for (int i=0; i<SimpleSingleton<Board>.GetInstance.ClickableZones.Count; i++) {
				for (int j=0; j<SimpleSingleton<Board>.GetInstance.ClickableZones[i].Count; j++) {
					SimpleSingleton<Board>.GetInstance.ClickableZones[i][j].GetComponent<HexBackground>().StopFeverEffect();
				}
			}
		}
		
		ResetFeverPoint();
	}
	
	public void StopFeverEffect() {
		for (int i=0; i<SimpleSingleton<Board>.GetInstance.ClickableZones.Count; i++) {
			for (int j=0; j<SimpleSingleton<Board>.GetInstance.ClickableZones[i].Count; j++) {
				SimpleSingleton<Board>.GetInstance.ClickableZones[i][j].GetComponent<HexBackground>().StopFeverEffect();
			}
		}
	}

    void Update()
    {
		// スキル発動,花火,デスロック中などはStopに。
		if( SimpleSingleton<PhaseManager>.GetInstance.IsPhaseSkill() || 
			SimpleSingleton<PhaseManager>.GetInstance.IsPhaseHanabi() ||
			SimpleSingleton<PhaseManager>.GetInstance.IsPhaseDeadLock() ){
			// Fever time and gauge decay freeze during skill, firework and dead-lock phases, and
			// also while chain bomb mode is on.
			return;
		}
		
		if(IsChainBombMode) {
			return;
		}
		
		float tmp = timer;
		
		// While fever is on but the game is not running, tmp is zeroed so the timer holds. The
		// else branch also needs a running game, so nothing changes that frame.
		if ( IsInFever && !SimpleSingleton<PhaseManager>.GetInstance.IsGameRunning() ) {
			tmp = 0f;
		}

		 if(tmp > 0) {
            timer -= Time.deltaTime;
		    SimpleSingleton<UIManager>.GetInstance.FeverGaugeTop.SetFeverGauge(timer, FeverTime, Time.deltaTime);
            
            // Reaching zero hands over to chain bomb mode instead of stopping fever; fever stays
            // on until EndChainBombMode.
            if(timer <= 0) {
                StartChainBombMode();
            }
		}
		else if(SimpleSingleton<PhaseManager>.GetInstance.IsGameRunning()
			&& currentPoint > 0
			&& !SimpleSingleton<UIManager>.GetInstance.FeverGaugeTop.isAnimation()) {
			
			// Outside fever the gauge drains by TimeToLostPointRate per second, never below 0. It
			// waits while the gauge is still animating a change.
			currentPoint = Math.Max(currentPoint - Time.deltaTime*TimeToLostPointRate, 0);
			SimpleSingleton<UIManager>.GetInstance.FeverGaugeTop.SetFeverGauge(currentPoint, PointForFever, Time.deltaTime);
		}
    }
    
}
