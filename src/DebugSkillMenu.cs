/*
 * A persistent singleton, kept only in debug builds, that lets a tester fire game skills by hand.
 * A long press of about one second shows or hides a small panel, 前 and 次 step through a fixed list
 * of named actions, and PLAY runs the chosen one. The static constructor builds the list once, and
 * all instances share it; each entry pairs a label with a parameterless delegate that calls
 * straight into board and skill code. The long-press gesture matches DebugMenu's, so where both
 * exist one press toggles both.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DebugSkillMenu : MonoBehaviour {

	public bool IsDisplayed { get; private set; }
	
	// debug
	class debugSkillData {
		/// <summary>
		/// debugName is the label drawn above PLAY; testPlay runs during the OnGUI pass that
		/// reports the click.
		/// </summary>
		public string debugName;
		public Action	testPlay;
	}
	
	/// <summary>
	/// Filled once by the static constructor before the type is first used; its order is the paging
	/// order, 38 entries in all.
	/// </summary>
	static List<debugSkillData> debugSkillList;
	
	static DebugSkillMenu() {
		{
			// Entries go into a local list, which is assigned to debugSkillList only after the
			// last one is added.
			var firstElements = new List<debugSkillData>();
			
			// Each delegate is only created here; nothing on the board is touched until that entry
			// is played.
			firstElements.Add(new debugSkillData()
			{
				debugName = "フィーバー+50%",
				testPlay = delegate {
					FeverUpper.addGauge( 0.5f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "全色替え Yaya",
				testPlay = delegate {
					ColorChange.FieldRandom( Board.ItemElements.Yaya, 999 );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "全破壊 ",
				testPlay = delegate {
					ColorDestroy.Field( Board.ItemElements.None, 1f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火生成連鎖-1",
				testPlay = delegate {
					// This assigns rather than adds, so playing the entry twice still leaves the
					// value at 1; the next entry sets 2.
					SimpleSingleton<Board>.GetInstance.HanabiConditionRelaxation = 1;
				}
			});
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火生成連鎖-2",
				testPlay = delegate {
					SimpleSingleton<Board>.GetInstance.HanabiConditionRelaxation = 2;
				}
			});
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火+2",
				testPlay = delegate {
					// The two adjacency entries differ only in their three numbers: 3, 2, 2 here
					// and 4, 3, 3 below.
					HanabiCreate.PointAdjacency( Board.ItemElements.Hana, 3, 2, 2 );
				}
			});
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火+3",
				testPlay = delegate {
					HanabiCreate.PointAdjacency( Board.ItemElements.Hana, 4, 3, 3 );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火x2",
				testPlay = delegate {
					PieceChange.HanabiDoubling();
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Hana  65%",
				testPlay = delegate {
					// Ten entries follow this pattern, one for each of five elements at 0.65 and
					// then the same five at 1.
					FieldChange.Field( Board.ItemElements.Hana, 0.65f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Machi 65%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Machi, 0.65f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Naru  65%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Naru, 0.65f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Tami  65%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Tami, 0.65f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Yaya  65%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Yaya, 0.65f );
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Hana  100%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Hana, 1f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Machi 100%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Machi, 1f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Naru  100%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Naru, 1f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Tami  100%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Tami, 1f );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "色変え 両隣 Yaya  100%",
				testPlay = delegate {
					FieldChange.Field( Board.ItemElements.Yaya, 1f );
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "シャッフル",
				testPlay = delegate {
					// This pair and the two tidying entries below differ only in the final bool,
					// false then true.
					FieldShuffle.Field( Board.ItemElements.Hana, false );
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "シャッフル 全部",
				testPlay = delegate {
					FieldShuffle.Field( Board.ItemElements.Hana, true );
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "整頓",
				testPlay = delegate {
					FieldTidying.Field( Board.ItemElements.Machi, false );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "整頓 全部",
				testPlay = delegate {
					FieldTidying.Field( Board.ItemElements.Machi, true );
				}
			});
			
			
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "スコアアップ 1.25倍 10秒 Hana",
				testPlay = delegate {
					// A new setting object is built on every press, so repeated plays pass
					// AddTimeLimitSkill separate objects, each with a 10 s limit.
					ScoreUpSkillTimeManager.ScoreUpSkillSetting t = new ScoreUpSkillTimeManager.ScoreUpSkillSetting();
					t.element = Board.ItemElements.Hana;
					t.skillValue = 1.25f;
					t.TimeLimit = 10f;
					SimpleSingleton<ScoreUpSkillTimeManager>.GetInstance.AddTimeLimitSkill( t );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "スコアアップ 1.5倍 10秒 Naru",
				testPlay = delegate {
					ScoreUpSkillTimeManager.ScoreUpSkillSetting t = new ScoreUpSkillTimeManager.ScoreUpSkillSetting();
					t.element = Board.ItemElements.Naru;
					t.skillValue = 1.5f;
					t.TimeLimit = 10f;
					SimpleSingleton<ScoreUpSkillTimeManager>.GetInstance.AddTimeLimitSkill( t );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "スキルポイント追加 Yaya +5",
				testPlay = delegate {
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPiece( Board.ItemElements.Yaya, 5 );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "スキルポイント追加 Naru隣 +5",
				testPlay = delegate {
					Board.ItemElements sideChara1, sideChara2;
					// GetSideChara returns two elements through out parameters, and 5 is then
					// counted for each; which two they are is decided by CharacterSkillManager.
					SimpleSingleton<CharacterSkillManager>.GetInstance.GetSideChara( Board.ItemElements.Naru, out sideChara1, out sideChara2 );
					
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPiece( sideChara1, 5 );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPiece( sideChara2, 5 );
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "ハナ以外スキルピース+1",
				testPlay = delegate {
					// Calls CountPieceFull for the four elements other than Hana; the next entry
					// also includes Hana.
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Naru );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Yaya );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Machi );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Tami );
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "全員スキルピース+1",
				testPlay = delegate {
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Hana );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Naru );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Yaya );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Machi );
					SimpleSingleton<CharacterSkillManager>.GetInstance.CountPieceFull( Board.ItemElements.Tami );
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "フィーバー２倍 ",
				testPlay = delegate {
					SimpleSingleton<FeverController>.GetInstance.DoubleFeverTime();
				}
			});
			
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 分裂",
				testPlay = delegate {
					// The last eight entries all pass 3, 2 and 0.1; only the skill class and the
					// Hex.FromType value change.
					SplitDestroy.executeSkill(3, 2, Hex.FromType.None,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 移動 Top",
				testPlay = delegate {
					// Six InsularDestroy entries follow, one for each of six directions.
					InsularDestroy.executeSkill(3, 2, Hex.FromType.fromTop,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 移動 LeftTop",
				testPlay = delegate {
					InsularDestroy.executeSkill(3, 2, Hex.FromType.fromLeftTop,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 移動 RightTop",
				testPlay = delegate {
					InsularDestroy.executeSkill(3, 2, Hex.FromType.fromRightTop,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 移動 LeftBottom",
				testPlay = delegate {
					InsularDestroy.executeSkill(3, 2, Hex.FromType.fromLeftBottom,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 移動 RightBottom",
				testPlay = delegate {
					InsularDestroy.executeSkill(3, 2, Hex.FromType.fromRightBottom,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 移動 Bottom",
				testPlay = delegate {
					InsularDestroy.executeSkill(3, 2, Hex.FromType.fromBottom,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 ドーナツ",
				testPlay = delegate {
					TorusDestroy.executeSkill(3, 2, Hex.FromType.None,0.1f);
				}
			});
			
			firstElements.Add(new debugSkillData()
			{
				debugName = "花火 ランダム",
				testPlay = delegate {
					RandomDestroy.executeSkill(3, 2, Hex.FromType.None,0.1f);
				}
			});
			
			
			debugSkillList = firstElements;
		}
	}
	
	/// <summary>
	/// Same long press as DebugMenu: a press starts an attempt, drifting beyond 25 units cancels
	/// it, and holding past one second flips IsDisplayed.
	/// </summary>
	void updateSwitchDisplayed()
	{
		if(Input.GetMouseButtonDown(0))
		{
			trySwitchDisplay = true;
			initMousePosition = Input.mousePosition;
		}
		
		if(trySwitchDisplay && Input.GetMouseButton(0))
		{
			if((initMousePosition-Input.mousePosition).sqrMagnitude > DebugSkillMenu.LongClickMaxDist * DebugSkillMenu.LongClickMaxDist)
			{
				trySwitchDisplay = false;
			}
			
			switchTimer += Time.deltaTime;
			if(switchTimer > DebugSkillMenu.TimeBeforeDisplay)
			{
				switchTimer = 0;
				trySwitchDisplay = false;
				IsDisplayed = !IsDisplayed;
			}						
		}else
		{
			switchTimer = 0;
		}		
	}
	
	/// <summary>
	/// Reference screen sizes for GUI scaling, the same values as DebugMenu's.
	/// </summary>
	public const float NativeScreenWidth = 710;
	public const float NativeScreenHeight = 400;
	public const float NativeScreenPortraitWidth = 400;
	public const float NativeScreenPortraitHeight = 710;
	
	/// <summary>
	/// Makes the panel 106.5 reference units wide (710 × 0.15).
	/// </summary>
	public const float GUIWidthRatio = 0.15f;
	
	public const float TimeBeforeDisplay = 1.0f;
	public const float LongClickMaxDist = 25;
	
	/// <summary>
	/// Only the toggle runs each frame; the chosen entry runs from OnGUI instead.
	/// </summary>
	private void Update()
	{
		updateSwitchDisplayed();
		
		if(IsDisplayed)
		{
			
		}
	}


	private static DebugSkillMenu _instance = null;
	/// <summary>
	/// Index of the selected entry, starting at 0; OnGUI wraps it back into range on each pass.
	/// </summary>
	int nowSelectClassNameNo;
	Vector3 initMousePosition = Vector3.zero;
	float switchTimer;
	bool trySwitchDisplay;

	public GUIStyle TitleStyle = new GUIStyle();

	private void Awake()
	{
		// Outside development builds the menu removes itself before it claims the singleton.
		if(Debug.isDebugBuild == false)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// A later copy destroys itself, so the first one is the one that persists across scene
			// loads.
			Destroy(gameObject);
			return;
		}
		
		TitleStyle.fontStyle = FontStyle.Bold;
		TitleStyle.normal.textColor = Color.white;
	}
	
	private void Start()
	{
	}

	void OnGUI()
	{
		if(IsDisplayed)
		{
			bool isPortrait = Screen.width < Screen.height;
			
			// Same scaling as DebugMenu: on a 1420x800 screen each reference unit becomes 2 pixels
			// on each axis.
			float heightRatio = Screen.width / (isPortrait ? DebugSkillMenu.NativeScreenPortraitWidth : DebugSkillMenu.NativeScreenWidth);
			float widthRatio = Screen.height / (isPortrait ? DebugSkillMenu.NativeScreenPortraitHeight : DebugSkillMenu.NativeScreenHeight);
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(heightRatio, widthRatio, 1));

        	float menuWidth = DebugSkillMenu.NativeScreenWidth * DebugSkillMenu.GUIWidthRatio;
        	float menuHeight = 400;
        	// Placed at x 290, just right of DebugMenu's 284-unit-wide panel, so both can show at
        	// once.
        	GUILayout.BeginArea(new Rect(
                290,
                40,
                menuWidth, menuHeight ) );
			
			GUILayout.BeginVertical("Box");
			
			GUILayout.BeginHorizontal();
			
			bool isGoPrev = GUILayout.Button("前");
			if(isGoPrev){ nowSelectClassNameNo--; }
			
			bool isGoNext = GUILayout.Button("次");
			if(isGoNext){ nowSelectClassNameNo++; }
			 
			GUILayout.EndHorizontal();

			// Wrapping runs after the buttons and before drawing: with 38 entries, 次 on index 37
			// gives 38 and returns to 0, and 前 on index 0 gives -1 and jumps to 37.
			if( debugSkillList.Count <= nowSelectClassNameNo )
			{
				nowSelectClassNameNo = 0;
			}
			if( nowSelectClassNameNo < 0 )
			{
				nowSelectClassNameNo = debugSkillList.Count-1;
			}
			
			// Shows a one-based position, so index 0 appears as "No.1/38".
			GUILayout.Label("No." + (nowSelectClassNameNo+1).ToString() + "/" + debugSkillList.Count.ToString() );
			GUILayout.Label( debugSkillList[ nowSelectClassNameNo ].debugName );
			
			bool press_play_button = GUILayout.Button("PLAY");
			// The action runs inside OnGUI, in the same event that reported the click.
			if(press_play_button){ debugSkillList[ nowSelectClassNameNo ].testPlay(); }
			
			GUILayout.EndHorizontal();
			
			GUILayout.EndArea();
		}
	}


	public static DebugSkillMenu Instance
	{
		get
		{
			if(_instance == null)
			{	
				// Finds an existing menu, or else builds one on a new GameObject; AddComponent
				// runs Awake, which claims the singleton in debug builds.
				_instance = GameObject.FindObjectOfType<DebugSkillMenu>();
				
				if(_instance == null)
				{
					GameObject singletonInstance = new GameObject("Generated DebugSkillMenu");
					_instance = singletonInstance.AddComponent<DebugSkillMenu>();
				}
			}

			return _instance;
		}
	}

}
