/*
 * Runs the puzzle game's phases as a state machine updated every frame. Each phase registers
 * enter, update and exit callbacks, and play begins in WaitLevelPreparation. The normal flow waits
 * for board setup and may show the tutorial. It then plays the start animation and alternates
 * WaitBoard and PlayerTurn until TimeManager forces TimerOver, which leads to Result. Result saves
 * the record and spawns either the result or the continue panel. Skill, Hanabi, DeadLock and Pause
 * each stop the timer and block input, and other components enter and leave them through the
 * public methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhaseManager : SimpleSingleton<PhaseManager>
{
    public enum Phases
    {
        WaitLevelPreparation,   // 本体演出等関係で盤面が戻ってくるのを待つ
        GameStart,              // ゲーム開始時の演出
        WaitBoard,              // ボードの状態を待つ
        PlayerTurn,             // プレイヤーの操作待ち
        TimerOver,                 // タイマーオーバーで何かやる
        Result,                 // リザルト
        HowToPlay,              // 遊び方
		Pause,					// ポーズ
        Skill,                  // スキル（時間が止まっちゃうやつ）
        Hanabi,                 // 花火
        DeadLock
    }

    public bool startIceSettingTest = true;
    public StateMachine stateMachine = new StateMachine();
    /// <summary>
    /// Countdown to starting the board during the start animation.
    /// </summary>
    float timer;
    /// <summary>
    /// Delay between entering time-over and showing the result.
    /// </summary>
    float waitTimer;

    private void Awake()
    {
        stateMachine.AddState((int)Phases.WaitLevelPreparation, dummy_state, update_WaitLevelPreparation, dummy_state);
        stateMachine.AddState((int)Phases.GameStart, onEnter_GameStart, update_GameStart, onExit_GameStart);
        stateMachine.AddState((int)Phases.WaitBoard, onEnter_WaitBoard, update_WaitBoard, dummy_state);
        stateMachine.AddState((int)Phases.PlayerTurn, onEnter_PlayerTurn, update_PlayerTurn, onExit_PlayerTurn);
        stateMachine.AddState((int)Phases.TimerOver, onEnter_TimeOver, onUpdate_TimeOver, dummy_state);
        stateMachine.AddState((int)Phases.Result, onEnter_Result, onUpdate_Result, onExit_Result);
        stateMachine.AddState((int)Phases.HowToPlay, onEnter_HowToPlay, onUpdate_HowToPlay, onExit_HowToPlay);
        stateMachine.AddState((int)Phases.Pause, onEnter_Pause, onUpdate_Pause, onExit_Pause);
        stateMachine.AddState((int)Phases.Skill, onEnter_Skill, onUpdate_Skill, onExit_Skill);
        stateMachine.AddState((int)Phases.Hanabi, onEnter_Hanabi, onUpdate_Hanabi, onExit_Hanabi);
        stateMachine.AddState((int)Phases.DeadLock, onEnter_DeadLock, onUpdate_DeadLock, onExit_DeadLock);
        // Play begins waiting for the board.
        stateMachine.SetState((int)Phases.WaitLevelPreparation, false);
    }

    private void Start()
    {
        SoundMaster.PlayMusic("BGM/BGM04", true);
		// リソースをアンロード
		ResourceLoader.ClearAssets();
    }

    private string CurrentQuestID
    {
        // With no quest selected, a fixed quest id is used so the tutorial lookups still get an
        // id.
        get { return TELDAZAUser.SelectQuest == null ? "qt_100101" : TELDAZAUser.SelectQuest.quest_id; }
    }

    void update_WaitLevelPreparation()
    {
        // Returns each frame until board textures are loaded.
        if (!SimpleSingleton<Board>.GetInstance.IsTextureLoaded()) return;
        // Setup runs only while IsInitialSetting reports false. Keep the order: ice shields and
        // place info come before the consumable items.
        if (!SimpleSingleton<Board>.GetInstance.IsInitialSetting())
        {
            SimpleSingleton<Board>.GetInstance.SetInitialIceShield();
            SimpleSingleton<Board>.GetInstance.SetInitialPlaceInfo();
            ConsumeItem.InitConsumeItemSetting();
            ConsumeItem.ConsumeItemFullSkillGauge();
            ConsumeItem.ConsumeItemHanabiTwins();
            ConsumeItem.ConsumeItemInitialTidying();
        }
        // Stays in this phase until the screen fade ends, then goes to the tutorial only on its
        // first showing.
        if (!MonoSingleton<ScreenTransition>.instance.IsInFade)
        {
            if (!TutorialDetail.IsFirstTutorial(CurrentQuestID))
            {
                stateMachine.SetState((int)Phases.GameStart, false);
            }
            else
            {
                stateMachine.SetState((int)Phases.HowToPlay, false);
            }
        }
    }

    /// <summary>
    /// Also entered after a continue and after PauseEnd, so the start animation replays each time.
    /// </summary>
    void onEnter_GameStart()
    {
        if (startIceSettingTest)
        {
            startIceSettingTest = false;
        }
        SimpleSingleton<UIManager>.GetInstance.AlphaBG.SetActive(true);
        InputController.IgnoreInput = true;
        SimpleSingleton<PuzzleUIManager>.GetInstance.GameStartUI.LaunchAnimation();
        // 2.5 s, about 150 frames at 60 fps, before the board starts.
        timer = 2.5f;
    }

    void update_GameStart()
    {

        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                // ボードの開始をさせる

                SimpleSingleton<Board>.GetInstance.StartBoard();
            }
        }

        // 演出が終わったらWaitBoardに
        if (SimpleSingleton<PuzzleUIManager>.GetInstance.GameStartUI.IsFinished)
        {
            stateMachine.SetState((int)Phases.WaitBoard, false);

            ConsumeItem.ConsumeItemStartFeverMode();
        }
    }

    /// <summary>
    /// The timer starts only here, so time does not run during the start animation. This is also
    /// how play resumes after a continue or PauseEnd.
    /// </summary>
    void onExit_GameStart()
    {
        SimpleSingleton<TimeManager>.GetInstance.StartTimer();
        SimpleSingleton<UIManager>.GetInstance.AlphaBG.GetComponent<TweenAlpha>().PlayForward();
    }

    void onEnter_WaitBoard()
    {
        // StartBoard is called again here even after GameStart has called it.
        SimpleSingleton<Board>.GetInstance.StartBoard();
        SimpleSingleton<Board>.GetInstance.RefreshBoard();
    }

    void update_WaitBoard()
    {
        if (SimpleSingleton<Board>.GetInstance.IsBoardReady)
        {
            // WaitBoard and PlayerTurn alternate: a dirty board returns here and a ready board
            // returns to the player.
            stateMachine.SetState((int)Phases.PlayerTurn, false);
        }
    }

    void onEnter_PlayerTurn()
    {
        // Input is re-enabled here and in the exits of Skill, Hanabi and DeadLock.
        InputController.IgnoreInput = false;
    }

    void update_PlayerTurn()
    {
        if (SimpleSingleton<Board>.GetInstance.IsDirty)
        {
            stateMachine.SetState((int)Phases.WaitBoard, false);
        }
    }

    void onExit_PlayerTurn()
    {
    }

    private void onEnter_TimeOver()
    {
        InputController.IgnoreInput = true;
        // 1.5 s delay before Result.
        waitTimer = 1.5f;
        SoundMaster.FadeOutMusic(0.5f);
        SimpleSingleton<UIManager>.GetInstance.TimeUpPanel.LaunchTimeUp();
        SimpleSingleton<UIManager>.GetInstance.CountDownAnim.StopAnim();
    }

    void onUpdate_TimeOver()
    {
        if (waitTimer > 0f)
        {
            waitTimer -= Time.deltaTime;
            if (waitTimer <= 0f)
            {
                stateMachine.SetState((int)Phases.Result, false);
            }
        }
    }

    IEnumerator ResultSaveRoutine()
    {
        // Computed before saving, and the same result both goes into the save and picks the
        // prefab.
        var isAchivement = IsQuestAchievement();
        // 記録を保存する
        yield return StartCoroutine(TELDAZAUser.SaveRoutine(isAchivement));

        GameObject go = null;
        if (isAchivement)
        {
            go = SimpleSingleton<Top2D>.GetInstance.ResultPrefab;
        }
        else
        {
            go = SimpleSingleton<Top2D>.GetInstance.ContinuePrefab;
        }

        // Spawned only after the save coroutine finishes, then parented under the UIManager found
        // in the scene.
        var panel = Instantiate(go) as GameObject;
        var manager = FindObjectOfType(typeof(UIManager)) as UIManager;
        PrefabController.SetParent(panel, manager.gameObject);

    }

    void onEnter_Result()
    {
        StartCoroutine(ResultSaveRoutine());
    }

    void onUpdate_Result()
    {

    }

    /// <summary>
    /// Runs when a continue moves to GameStart. It resets the time-up panel and restarts the music.
    /// </summary>
    void onExit_Result()
    {
        SimpleSingleton<UIManager>.GetInstance.TimeUpPanel.TimeUpReset();
        if (IsQuestAchievement())
        {
            // クリアクエストの変更
            TELDAZAUser.FirstPlay = true;
        }
        SoundMaster.PlayMusic("BGM/BGM04", true);
    }

    public void ContinueButtonButtonClicked()
    {
        SimpleSingleton<UIManager>.GetInstance.TimeUpPanel.gameObject.SetActive(false);
        // Ten seconds remain after this, whatever time was left: ContinueTimer sets the elapsed
        // time to MaxTime minus 10.
        SimpleSingleton<TimeManager>.GetInstance.ContinueTimer(10);
        stateMachine.SetState((int)Phases.GameStart, false);
    }

    public void PauseStart()
    {
        stateMachine.SetState((int)Phases.Pause, false);
    }

    public void PauseEnd()
    {
        // Resumes through GameStart, so the start animation plays again before the timer restarts.
        stateMachine.SetState((int)Phases.GameStart, false);
    }

    public void SkillPauseStart()
    {
        stateMachine.SetState((int)Phases.Pause, false);
    }

    public void SkillPauseEnd()
    {
        // Returns through WaitBoard, so no start animation plays.
        stateMachine.SetState((int)Phases.WaitBoard, false);
    }

    void onEnter_Pause()
    {
        InputController.IgnoreInput = true;
        SimpleSingleton<TimeManager>.GetInstance.SetPause();
    }

    void onUpdate_Pause()
    {
    }

    void onExit_Pause()
    {
        SimpleSingleton<TimeManager>.GetInstance.ResetPause();
    }

    public bool IsPhaseSkill()
    {
        return (stateMachine.GetState() == (int)Phases.Skill);
    }

    public void StartSkill()
    {
        // Once time is over these calls are ignored, so a finishing effect cannot pull the game
        // out of TimerOver.
        if (IsTimeOver())
        {
            return;
        }

        stateMachine.SetState((int)Phases.Skill, false);
    }

    public void EndSkill()
    {
        if (IsTimeOver())
        {
            return;
        }

        stateMachine.SetState((int)Phases.PlayerTurn, false);
    }

    void onEnter_Skill()
    {
        InputController.IgnoreInput = true;
        // Time and input stay stopped for the whole skill. onExit_Skill restores both.
        SimpleSingleton<TimeManager>.GetInstance.SetPause();
    }

    void onUpdate_Skill()
    {

    }

    void onExit_Skill()
    {
        SimpleSingleton<TimeManager>.GetInstance.StartTimer();
        InputController.IgnoreInput = false;
    }

    public bool IsPhaseHanabi()
    {
        return (stateMachine.GetState() == (int)Phases.Hanabi);
    }

    public void StartHanabi()
    {
        if (IsTimeOver())
        {
            return;
        }

        stateMachine.SetState((int)Phases.Hanabi, false);
    }

    public void EndHanabi()
    {
        if (IsTimeOver())
        {
            return;
        }

        stateMachine.SetState((int)Phases.PlayerTurn, false);
    }

    void onEnter_Hanabi()
    {
        InputController.IgnoreInput = true;
        SimpleSingleton<TimeManager>.GetInstance.SetPause();
    }

    void onUpdate_Hanabi()
    {

    }

    void onExit_Hanabi()
    {
        SimpleSingleton<TimeManager>.GetInstance.StartTimer();
        InputController.IgnoreInput = false;
    }

    public bool IsPhaseDeadLock()
    {
        return (stateMachine.GetState() == (int)Phases.DeadLock);
    }

    public void StartDeadLock()
    {
        stateMachine.SetState((int)Phases.DeadLock, false);
    }

    public void EndDeadLock()
    {
        stateMachine.SetState((int)Phases.PlayerTurn, false);
    }

    void onEnter_DeadLock()
    {
        InputController.IgnoreInput = true;
        SimpleSingleton<TimeManager>.GetInstance.SetPause();
        // Refreshes the board and returns to PlayerTurn once it reports ready.
        SimpleSingleton<Board>.GetInstance.RefreshBoard();
    }

    void onUpdate_DeadLock()
    {
        if (SimpleSingleton<Board>.GetInstance.IsBoardReady)
        {
            stateMachine.SetState((int)Phases.PlayerTurn, false);
        }
    }

    void onExit_DeadLock()
    {
        SimpleSingleton<TimeManager>.GetInstance.StartTimer();
        InputController.IgnoreInput = false;
    }

    /// <summary>
    /// Step and timer for the tutorial sequence in onUpdate_HowToPlay.
    /// </summary>
    int howtoPhase;
    float howtoCount;
    void onEnter_HowToPlay()
    {
        howtoPhase = 0;
        howtoCount = 1;
    }

    void onUpdate_HowToPlay()
    {
        switch (howtoPhase)
        {
            // Step 0 waits 1 s, then opens the tutorial dialog.
            case 0:
                howtoCount -= Time.deltaTime;
                if (howtoCount <= 0)
                {
                    howtoCount = 0;
                    TutorialDetail.CreateDialog(TutorialDetail.GetPageIndex(CurrentQuestID), false, false, false);
                    howtoPhase++;
                }
                break;

            // Step 1 needs the dialog to stay closed for more than 0.5 s in a row. Reopening it
            // resets the count.
            case 1:
                if (!TutorialDetail.IsOpen)
                {
                    howtoCount += Time.deltaTime;
                    if (howtoCount > 0.5f)
                    {
                        howtoCount = 0;
                        stateMachine.SetState((int)Phases.GameStart, false);
                    }
                }
                else
                {
                    howtoCount = 0;
                }
                break;
        }
    }

    void onExit_HowToPlay()
    {
    }

    public bool IsTimeOver()
    {
        return (stateMachine.GetState() == (int)Phases.TimerOver);
    }

    public void ForceTimeOver()
    {
        // ロック中は無理
        if (SimpleSingleton<Board>.GetInstance.IsWaitHanabi() || IsPhaseHanabi()) return;
        // TimeManager calls this every frame while play runs with no time left, so a refused call
        // is retried once the skill or hanabi is done.
        if (SimpleSingleton<Board>.GetInstance.IsWaitSkill() || IsPhaseSkill()) return;
        stateMachine.SetState((int)Phases.TimerOver, false);
    }

    void dummy_state()
    {
    }

    /// <summary>
    /// Also writes PlayInformation.GameCleared. Both targets must be met. Example: targets 50 and
    /// 20 with scores 60 and 10 give false.
    /// </summary>
    bool IsQuestAchievement()
    {
        // ゲームクリア判定
        PlayInformation.GameCleared = false;
        if (TELDAZAUser.SelectQuest != null)
        {
            var r1_c = TELDAZAUser.SelectQuest.main_target_1_count;
            var r1_t = TELDAZAUser.SelectQuest.main_target_1;
            var r1_e = (Board.ItemElements)(TELDAZAUser.SelectQuest.main_target_1_type + 1);

            var r2_c = TELDAZAUser.SelectQuest.main_target_2_count;
            var r2_t = TELDAZAUser.SelectQuest.main_target_2;
            var r2_e = (Board.ItemElements)(TELDAZAUser.SelectQuest.main_target_2_type + 1);

            PlayInformation.GameCleared = r1_c <= PlayInformation.GetScore(r1_t, r1_e) &&
                                          r2_c <= PlayInformation.GetScore(r2_t, r2_e);
        }
        else
        {
            PlayInformation.GameCleared = PlayInformation.total_score >= 1000000;
        }
        return PlayInformation.GameCleared;
    }

    /// <summary>
    /// Only WaitBoard and PlayerTurn count, so TimeManager cannot force time-over during other
    /// phases.
    /// </summary>
    public bool IsGameRunning()
    {
        if (stateMachine.GetState() == (int)Phases.PlayerTurn ||
            stateMachine.GetState() == (int)Phases.WaitBoard)
        {
            return true;
        }
        return false;
    }

    public bool IsPlayerTurn()
    {
        return (stateMachine.GetState() == (int)Phases.PlayerTurn);
    }

    private void Update()
    {
        // Runs the current phase's update callback.
        stateMachine.Update();
    }
}
