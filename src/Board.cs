using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// <para>ゲームを行うボード中で、ゲーム要素の配置情報を扱う為のクラスです。</para>
/// <para>ステートマシンを持ち、ゲームの進行に合わせてステートを進行させます。</para>
/// <para>ゲーム上の塊＝Hexでは、Monoクラスでは無い為、もしブロック内の処理が必要になった際にはBoardクラスに</para>
/// <para>文中のEventを追加してください。ブロック削除等の処理フローは、このクラス中に持っています。</para>
/// <para>  基本的には、更新（Update）による更新待ちメソッド（Updateで更新）とイベントによる更新を利用して進行します。</para>
/// </summary>
public partial class Board : SimpleSingleton<Board>
{
	[Serializable]
	public class PrefabDefinition
	{
		public GameObject Prefab;
		public float SpawnRatio;
		public int SpawnStock = -1;
	}

	public enum ItemTypes
	{
		Normal = 0,
		BombZone,
		BombLine,
		BombColor,
		BombBuddha,
		BombApple,
		ScoreSpammer,
		Hanabi,
		CharacterSkill,
        IceShield
	}

	public enum ItemElements
	{
		None = 0,
		Naru,
		Yaya,
		Hana,
		Tami,
		Machi,
	}

	public enum States
	{
		None = 0,
		FillBoard,
		WaitMoves,
		Wait,
		WaitHanabi,
		WaitSkill,
	}

	public enum HexDestroyReason
	{
		ValidationByPlayer = 0,
		SpecialItemEffect,
		SkillEffect,
		SideEffect,
		DeadLock,
        EndExplosion,
	}

	//Inspector上で情報を設定する為に必要なVariables
	public int Line = 6;
	public int Column = 7;
	public float FallDownTime = 1.0f;
	public float TimeBeforeFillColumn = 0.5f;
	public float TimeBeforeFallElement = 0.2f;
	public float ValidatedElementDestructionDelay = 0.05f;

	public List<PrefabDefinition> GenericPrefabs = new List<PrefabDefinition> ();
	public List<PrefabDefinition> BombPrefabs = new List<PrefabDefinition> ();

	public int HanabiConditionRelaxation;

	public GameObject HexPrefab;
	public GameObject BombLinePrefab;
	public GameObject BombColorPrefab;
	public GameObject BuddaPrefab;
	public GameObject ApplePrefab;
	public GameObject HanabiPrefab;
	public GameObject CharacterSkillPiecePrefab;
	public GameObject HanabiTamaPrefab;
	public int PopHanabiThresholdBase = 4;

	//内部で情報を扱う為に必要なVariables
	private StateMachine stateMachine = new StateMachine ();
	public List<List<GameObject>> ClickableZones = new List<List<GameObject>> ();
	public List<List<GameObject>> HexBoard = new List<List<GameObject>> ();
	private bool InitialGenerate = true;
	
	private List<float> DelayBeforeFillColumns = new List<float> ();
	private List<MoveSettings> Moves = new List<MoveSettings> ();
	private List<DestroySettings> Destroys = new List<DestroySettings> ();
	private List<DestroySettings> NewDestroys = new List<DestroySettings> ();
	private List<PopHanabiSetting> PopHanabiList = new List<PopHanabiSetting> ();
	//
	private List<PopCharacterSkillPieceSetting> PopSkillPieceList = new List<PopCharacterSkillPieceSetting> ();
	public List<GameObject> SelectedZones = new List<GameObject> ();
	private int HanabiCount = 0;
	private bool StartChainBombModeReserve = false;
	private bool FirstBombDestroy = false;
	private int BombExplosionCount = 0;

	//
	public System.Action OnSelectionAdded;
	public System.Action OnSelectionRemoved;
	public System.Action OnSelectionCleared;
	public System.Action OnSelectionValidation;

	public System.Action< List< GameObject > > OnSelectionGuardBreak;
	private bool WaitDestroyBeforeRefill = false;
	//キャラ技用
	private GameObject skillClickedObj = null;
	private Hex skillClickedHex = null;
	private enum WaitSkillPhase
	{
		None = 0,
		Start,
		Execute,
		End,
	}
	private WaitSkillPhase skillPhase = WaitSkillPhase.None;
	private float skillTimer = 0.0f;

	//盤面更新処理用のフラグ
	public bool IsDirty = false;

	//自動判定用 
	public bool IsDeadLock = false;
	private List< GameObject >                ChainItem;		//チェイン繋がりのハニーが入る
	private List< List< Board.HexInfo > >     DeadLockInfo;		//盤面情報の一時保管
	private List< List< GameObject > >        ChainData = new List< List< GameObject > >();		//盤面を数えた分のチェイン（0～　）
	private bool [ , ]                        CheckList;		//チェックリスト
	private float                             GuidePassTime = 0.0f;	//ガイド表示までの時間
	private static bool                       GuideSelected = false;	//ガイド表示中か
	public GuideDisplay                       GuideTarget = GuideDisplay.Long;	//ガイド表示方法
	public float                              GuideOnTime = 3.0f;	//ガイド表示までの待ち時間
	
	//カラーコードを紐付けている
	public static readonly Dictionary<Color, HexInfo> PairHexData = new Dictionary<Color, HexInfo>()
	{
		{new Color( 1.00f , 1.00f , 1.00f ), new HexInfo( ItemTypes.Normal        , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//白
		{new Color( 1.00f , 0.72156864f , 0.29803923f ), new HexInfo( ItemTypes.Normal        , ItemElements.Machi , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//オレ
		{new Color( 0.26666668f , 0.40784314f , 0.84705883f ), new HexInfo( ItemTypes.Normal        , ItemElements.Tami  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//青
		{new Color( 0.8509804f , 0.3529412f , 0.47843137f ), new HexInfo( ItemTypes.Normal        , ItemElements.Yaya  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//ピンク
		{new Color( 0.5058824f , 0.81960785f , 1.00f ), new HexInfo( ItemTypes.Normal        , ItemElements.Hana  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//水
		{new Color( 0.96862745f , 0.48235294f , 0.78431374f ), new HexInfo( ItemTypes.Normal        , ItemElements.Naru  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//紫
		{new Color( 0.00f , 1.00f , 0.00f ), new HexInfo( ItemTypes.CharacterSkill, ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//黄緑
		{new Color( 0.49803922f , 0.36078432f , 0.14901961f ), new HexInfo( ItemTypes.CharacterSkill, ItemElements.Machi , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//茶色
		{new Color( 0.13333334f , 0.20392157f , 0.42352942f ), new HexInfo( ItemTypes.CharacterSkill, ItemElements.Tami  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//青黒
		{new Color( 0.42745098f , 0.1764706f , 0.23921569f ), new HexInfo( ItemTypes.CharacterSkill, ItemElements.Yaya  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//薄赤
		{new Color( 0.25490198f , 0.4117647f , 0.49803922f ), new HexInfo( ItemTypes.CharacterSkill, ItemElements.Hana  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//水色
		{new Color( 0.4862745f , 0.24313726f , 0.39215687f ), new HexInfo( ItemTypes.CharacterSkill, ItemElements.Naru  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//紫色
        {new Color( 0.00f , 0.00f , 1.00f ), new HexInfo( ItemTypes.IceShield     , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 3 )},		//濃い青
        {new Color( 0.00f , 0.00f , 0.7490196f ), new HexInfo( ItemTypes.IceShield     , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 2 )},		//中間
        {new Color( 0.00f , 0.00f , 0.49803922f ), new HexInfo( ItemTypes.IceShield     , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 1 )},		//薄い青
		{new Color( 0.00f , 0.00f , 0.00f ), new HexInfo( ItemTypes.BombBuddha    , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//黒
		{new Color( 1.00f , 0.00f , 0.00f ), new HexInfo( ItemTypes.BombApple     , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 0 , 0 )},		//赤
        {new Color( 0.49803922f , 0.00f , 0.00f ), new HexInfo( ItemTypes.BombApple     , ItemElements.None  , Hex.FromType.None        , Hanabi.ItemHanabi.None  , 1 , 0 )},		//薄赤
        {new Color( 1.00f , 1.00f , 0.00f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.fromTop      , Hanabi.ItemHanabi.Line  , 0 , 0 )},		//黄色
		{new Color( 0.7490196f , 0.7490196f , 0.00f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.fromLeftTop  , Hanabi.ItemHanabi.Line  , 0 , 0 )},		//薄黄色
		{new Color( 0.49803922f , 0.49803922f , 0.00f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.fromRightTop , Hanabi.ItemHanabi.Line  , 0 , 0 )},		//茶色
		{new Color( 1.00f , 0.00f , 1.00f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.fromTop      , Hanabi.ItemHanabi.Move  , 0 , 0 )},		//紫
		{new Color( 0.7490196f , 0.00f , 0.7490196f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.fromLeftTop  , Hanabi.ItemHanabi.Move  , 0 , 0 )},		//薄紫
		{new Color( 0.49803922f , 0.00f , 0.49803922f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.fromRightTop , Hanabi.ItemHanabi.Move  , 0 , 0 )},		//暗紫
		{new Color( 0.00f , 1.00f , 1.00f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.None         , Hanabi.ItemHanabi.Split , 0 , 0 )},		//水色
		{new Color( 0.00f , 0.7490196f , 0.7490196f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.None         , Hanabi.ItemHanabi.Donut , 0 , 0 )},		//青緑
		{new Color( 0.00f , 0.49803922f , 0.49803922f ), new HexInfo( ItemTypes.Hanabi        , ItemElements.None  , Hex.FromType.None         , Hanabi.ItemHanabi.Random, 0 , 0 )}		//濃青緑
	};

	//盤面を作る時に箇所ごとのカラーコードが入る
	public List< List< Board.HexInfo> > InitialInfo = new List< List< Board.HexInfo > >();

	//初期配置用
	private Texture2D  IceTexture;
	private Texture2D  MapTexture;
	
	//Unityでの処理

	public bool IsFirstBombDestroy
	{
		get
		{
			return FirstBombDestroy;
		}
	}

	public int HanabiExplosionCount
	{
		get
		{
			return this.BombExplosionCount;
		}
		set
		{
			this.BombExplosionCount = value;
		}
	}

	void Start ()
	{
		//ステートマシンに処理を登録
		stateMachine.AddState ((int)States.None,        new StateMachine.StateFunction (dummyState),              new StateMachine.StateFunction (dummyState),       new StateMachine.StateFunction (dummyState));
		stateMachine.AddState ((int)States.FillBoard,   new StateMachine.StateFunction (onEnter_FillBoard),       new StateMachine.StateFunction (update_FillBoard), new StateMachine.StateFunction (dummyState));
		stateMachine.AddState ((int)States.WaitMoves,   new StateMachine.StateFunction (onEnter_WaitMoves),       new StateMachine.StateFunction (update_WaitMoves), new StateMachine.StateFunction (dummyState));
		stateMachine.AddState ((int)States.Wait,        new StateMachine.StateFunction (onEnter_Wait),            new StateMachine.StateFunction (dummyState),       new StateMachine.StateFunction (dummyState));
		stateMachine.AddState ((int)States.WaitHanabi,  new StateMachine.StateFunction (onEnter_WaitHanabi),      new StateMachine.StateFunction (update_WaitHanabi),new StateMachine.StateFunction (onExit_WaitHanabi));
		stateMachine.AddState ((int)States.WaitSkill,   new StateMachine.StateFunction (onEnter_WaitSkill),       new StateMachine.StateFunction (update_WaitSkill), new StateMachine.StateFunction (onExit_WaitSkill));
		//最初のステートを設定
		stateMachine.SetState( ( int )States.None , false);

		InitBombSetting ();
		InitHexGrid ();
		InitDeadLockWork();
		InitialPlacementWork();
	}

	/// <summary>
	/// アイスの初期設定（テスト用）
	/// </summary>
	public void setIceTest()
	{
		// Ice is set only on columns 2 to 4 and lines 2 to 3, within the board size.
		for (int cnt = 2; cnt < ClickableZones.Count && cnt < 5; cnt++) {
			for (int cnt1 = 2; cnt1 < ClickableZones[cnt].Count && cnt1 < 4; cnt1++) {
				ClickableZones[cnt][cnt1].GetComponent<HexBackground>().IceShield = 3;
			}
		}
	}

	//開始処理
	public void StartBoard ()
	{
		// The board can only start from the idle None state, so calling this again has no effect.
		if( stateMachine.GetState() == (int)States.None )
			stateMachine.SetState ((int)States.FillBoard, false);
	}

	private void InitBombSetting ()
	{
		// Quest data replaces any bomb entries set in the inspector, including their ratios and
		// stock limits.
		if( TELDAZAUser.SelectQuest != null )
		{
			this.BombPrefabs.Clear();
			var cBudda = new PrefabDefinition();
			cBudda.Prefab = this.BuddaPrefab;
			cBudda.SpawnRatio = TELDAZAUser.SelectQuest.budda_ratio;
			cBudda.SpawnStock = TELDAZAUser.SelectQuest.budda_max_count;
			this.BombPrefabs.Add( cBudda );
			var cApple = new PrefabDefinition();
			cApple.Prefab = this.ApplePrefab;
			cApple.SpawnRatio = TELDAZAUser.SelectQuest.apple_ratio;
			cApple.SpawnStock = TELDAZAUser.SelectQuest.apple_max_count;
			this.BombPrefabs.Add( cApple );
		}
	}

	private void InitHexGrid ()
	{
		//指定の横、行の分繰り返し させる
		for (int i= 0; i < this.Column ; i++) {
			List< GameObject > itemListColumn = new List<GameObject>();
			List< GameObject > zoneListColumn = new List<GameObject>();
			for (int j = 0; j < this.Line; j++) {
				//盤面のHexを生成
				GameObject itemGO = Instantiate ( this.HexPrefab ) as GameObject;
				itemGO.transform.parent = this.transform;
				itemGO.transform.localScale = Vector3.one;
				//指定した場所に配置する
				itemGO.transform.localPosition = get2DScreenPosFromCoord (i , j);
				//NGUIのみでデータ管理しているため、判別用の文字列を後付けする
				itemGO.name = itemGO.name + i.ToString() + "-" + j.ToString();
				itemGO.GetComponent<HexBackground>().IceShield = 0;
				zoneListColumn.Add( itemGO );
				itemListColumn.Add( null );
			}
			//列リストの生成が終わったら横リストに登録
			this.ClickableZones.Add( zoneListColumn );
			this.HexBoard.Add( itemListColumn );
			this.DelayBeforeFillColumns.Add ( 0.0f );
		}
		this.InitialGenerate = true;
	}

	private GameObject GetPrefabFromList( List< PrefabDefinition > list )
	{
		// This is a weighted roulette over the entries whose stock is not zero. A stock of -1
		// means unlimited, and a positive stock is decremented on each pick. With ratios 1 and 3,
		// aMax is 4, and a roll of 2.5 fails the first entry, leaves 1.5, and picks the second. If
		// every ratio is zero, nothing is picked and the result is null.
		var aSpawnList = list.FindAll( x => x.SpawnStock != 0 );
		float aMax = 0;
		aSpawnList.ForEach( x => aMax += x.SpawnRatio );
		
		var aOdds = UnityEngine.Random.Range( 0 , aMax );
		
		GameObject aRetObj = null;
		foreach( var aDef in aSpawnList )
		{
			if( aOdds < aDef.SpawnRatio && aDef.SpawnStock != 0 )
			{
				if( aDef.SpawnStock > 0 )
				{
					aDef.SpawnStock--;
				}
				aRetObj = aDef.Prefab;
				break;
			}
			aOdds -= aDef.SpawnRatio;
		}
		return aRetObj;
	}
	private GameObject GetPrefabFromList100( List< PrefabDefinition > list )
	{
		var aSpawnList = list.FindAll( x => x.SpawnStock != 0 );
		float aMax = 0;
		aSpawnList.ForEach( x => aMax += x.SpawnRatio );
		
		// Here the ratios are percentages of a fixed 100 rather than of their own total. With
		// ratios 5 and 3, 8% of rolls return a bomb and the other 92% return null, meaning no
		// bomb.
		var aOdds = UnityEngine.Random.Range( 0f , 100f );

		GameObject aRetObj = null;
		if( aOdds < aMax )
		{
			foreach( var aDef in aSpawnList )
			{
				if( aOdds < aDef.SpawnRatio && aDef.SpawnStock != 0 )
				{
					if( aDef.SpawnStock > 0 )
					{
						aDef.SpawnStock--;
					}
					aRetObj = aDef.Prefab;
					break;
				}
				aOdds -= aDef.SpawnRatio;
			}
		}

		return aRetObj;
	}
	/// <summary>
	/// ブロックを生成する
	/// </summary>
	/// <returns></returns>
	private GameObject GenerateNewItem ()
	{
		//盤面生成時に、爆弾の在庫を元に、どれを生成するか制御する
		GameObject prefabToSpawn = GetPrefabFromList( GenericPrefabs );
		// A generic piece is always drawn first, consuming its stock even when a bomb then
		// replaces it.
		GameObject spawnBombItem = GetPrefabFromList100( this.BombPrefabs );
		if( spawnBombItem != null )
		{
			prefabToSpawn = spawnBombItem;
		}
		GameObject object_ = Instantiate (prefabToSpawn) as GameObject;
		object_.transform.parent = this.transform;
		object_.transform.localScale = Vector3.one;
		return object_;
	}

	/// <summary>
	/// 2次元配列中のコマンド位置を水平、垂直位置を返す
	/// </summary>
	/// <param name="hexObject"></param>
	/// <param name="colum"></param>
	/// <param name="line"></param>
	public void getCoordFromHexObject( GameObject hexObject , out int colum , out int line )
	{
		colum = -1;
		line = -1;
		for (int i = 0; i < HexBoard.Count; i++)
		{
			for (int j = 0; j < HexBoard[i].Count; j++)
			{
				if( this.HexBoard[i][j] == hexObject )
				{
					colum = i;
					line = j;
					return;
				}
			}
		}
	}

	public void getCoordFromClickableObject (GameObject clickableObj, out int colum, out int line)
	{
		colum = -1;
		line = -1;
		for (int i = 0; i < this.ClickableZones.Count; i++) 
		{
			for (int j = 0; j < this.ClickableZones[i].Count; j++) 
			{
				if (ClickableZones [i] [j] == clickableObj) 
				{
					colum = i;
					line = j;
					return;
				}
			}
		}
	}
	/// <summary>
	/// ６行７列の位置情報からcolumn＝水平位置→line＝垂直位置に1つの当たり判定になっている座標位置情報をえる
	/// あとは表示先の座標位置にHexの2Dポイントを指定している
	/// </summary>
	/// <returns>表示位置</returns>
	/// <param name="column">Column.</param>
	/// <param name="line">Line.</param>
	public Vector3 get2DScreenPosFromCoord(int column, int line)
	{
		Vector3 retPos = Vector3.zero;
		//各マスにそれぞれの座標を持つ計算式
		retPos.x += 24.0F;//座標の基準位置
		// Each column step is 30 px of gap plus a 59 px cell, so centres are 89 px apart. Column 0
		// gives x = 24 + 30 + 0 + 29.5 = 83.5, and column 1 gives 24 + 60 + 59 + 29.5 = 172.5.
		retPos.x += (column + 1) * (30) + column * 59 + 59.0F / 2.0F;//2':マスブロックの幅59ピクセル、マス同士の幅30ピクセル（1+2で 機能を分割したもの）

		//1つのマスに2つの座標のある位置を見ると、行比率の部分だけで + 128 p しているポイントを表示している
		//偶数、奇数で同じ行に対しての座標位置が変わり、それぞれが半分の座標を持つので、＋位置を変更して対応している
		retPos.y += (line) * (104);
		// Rows are 104 px apart. Even columns start half a row (52 px) lower than odd columns.
		// Column 0, line 0 gives y = 52; column 1, line 0 gives y = 104. IsNeighbour and
		// SearchNeighbourHex depend on this stagger.
		retPos.y += (column % 2 == 0) ? 104 / 2 : 104; //対象がColumnが偶数の場合は半分+座標する

		return retPos;
	}

	/// <summary>
	/// Sets the cell value.( zero based byte array)
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="column">Column.</param>
	/// <param name="line">Line.</param>
	private void SetCellValue( GameObject obj , int column , int line )
	{
		this.HexBoard [column] [line] = obj;
	}

	/// <summary>
	/// Adds the move to list.
	/// </summary>
	/// <param name="newMove">New move.</param>
	private void AddMoveToList( MoveSettings newMove )
	{
		this.Moves.Add (newMove);
	}

	/// <summary>
	/// Moves from to.
	/// </summary>
	/// <param name="fromColumn">From column.</param>
	/// <param name="fromLine">From line.</param>
	/// <param name="toColumn">To column.</param>
	/// <param name="toLine">To line.</param>
	private void MoveFromTo( int fromColumn , int fromLine , int toColumn , int toLine )
	{
		// A falling piece that belongs to the current drag would invalidate the selection, so the
		// whole drag is cancelled.
		if( this.SelectedZones.Contains( this.ClickableZones[fromColumn][fromLine] ) )
		{
			//1要素目以外が動く場合があるので、管理下のZonesを全面解放する
			//例）オセロの市松みたいなフォームの所に強い爆弾を入れて、離したブロックが何処かに動くと起こる
			this.CancelReleaseClickedZones();
		}

		this.HexBoard [fromColumn] [fromLine].GetComponent<Hex> ().OnFallBegin ();
		this.SetCellValue( this.HexBoard[fromColumn][fromLine], toColumn, toLine );
		this.SetCellValue( null , fromColumn , fromLine );
	}

	private bool IsCellEmpty( int x , int y )
	{
		// Coordinates outside the board count as not empty.
		if( x < 0 || y < 0 )
		{
			return false;
		}else
		{
			if( x >= this.HexBoard.Count || y >= this.HexBoard[x].Count )
			{
				return false;
			}else
			{
				return this.HexBoard[x][y] == null;
			}
		}
	}
	public Hex getHexFromClickable( GameObject clickableZone )
	{
		Hex retObj = null;

		// During chain bomb mode every clickable resolves to no piece, which blocks all selection.
		if( SimpleSingleton<FeverController>.GetInstance.IsChainBombMode )
		{
			return retObj;
		}

		var column = -1;
		var line = -1;
		this.getCoordFromClickableObject( clickableZone, out column , out line );

		if( this.HexBoard[column][line] != null )
		{
			retObj = this.HexBoard[column][line].GetComponent<Hex>();
		}

		return retObj;
	}

	/// <summary>
	/// キャラ技ピースを指定位置に生成し、元のブロックと置き換える
	/// </summary>
	/// <param name="setting">Setting.</param>
	private void GenerateSkillPiece( PopCharacterSkillPieceSetting setting )
	{
		GameObject spawnedElement = Instantiate( this.CharacterSkillPiecePrefab ) as GameObject;
		spawnedElement.transform.parent = this.transform;
		spawnedElement.GetComponent<CharacterSkillPiece>().Element = setting.element;
		spawnedElement.GetComponent<CharacterSkillPiece>().refreshVisual();
		Vector3 screenPos = this.get2DScreenPosFromCoord( setting.column , setting.line );
		spawnedElement.transform.localPosition = screenPos;
		spawnedElement.transform.localScale = Vector3.one;
		Destroy( this.HexBoard[ setting.column ][ setting.line ] );
		this.SetCellValue( spawnedElement , setting.column , setting.line );
	}

	/// <summary>
	/// 花火を指定位置に生成する
	/// </summary>
	/// <param name="setting">Setting.</param>
	private void GenerateHanabiItem( PopHanabiSetting setting )
	{
		GameObject spawnedElement = Instantiate( this.HanabiPrefab ) as GameObject;
		spawnedElement.transform.parent = this.transform;
		Hanabi hanabiSetting = spawnedElement.GetComponent<Hanabi>();
		hanabiSetting.Element = setting.element;
		hanabiSetting.fromType = setting.fromType;
		hanabiSetting.hanabiType = setting.hanabiType;
		hanabiSetting.refreshVisual();
		Vector3 screenPos = this.get2DScreenPosFromCoord( setting.column , setting.line );
		spawnedElement.transform.localPosition = screenPos;
		spawnedElement.transform.localScale = Vector3.one;
		this.SetCellValue( spawnedElement , setting.column , setting.line );
		this.HanabiCount++;
	}

	public void GenerateHanabiItem( ItemElements element , Hex.FromType fromType , Hanabi.ItemHanabi hanabiType , int column , int line )
	{
		var popHanabi = new PopHanabiSetting();
		popHanabi.element = element;
		popHanabi.fromType = fromType;
		popHanabi.hanabiType = hanabiType;
		popHanabi.column = column;
		popHanabi.line = line;
		this.GenerateHanabiItem( popHanabi );
	}

	/// <summary>
	///  用意されているステートのリアクションメソッドです
	/// </summary>
	private void onEnter_FillBoard()
	{

	}
	/// <summary>
	/// 新規ブロックを生成する処理（parent作成）
	/// </summary>
	/// <param name="colum">Colum.</param>
	/// <param name="line">Line.</param>
	/// <param name="newCreationIndex">New creation index.</param>
	private void CreateNewCellAtPos( int colum , int line , int newCreationIndex )
	{
		MoveSettings newMove = new MoveSettings ();
		newMove.fromColumn = colum;
		// A new piece starts above the top of the column, and each further piece in the same fill
		// starts one row higher. With Line 6, the first starts at line 6 and the next at line 7,
		// so they drop in stacked.
		newMove.fromLine = (this.HexBoard [colum].Count) + (newCreationIndex);
		newMove.targetColumn = colum;
		newMove.targetLine = line;
		this.AddMoveToList (newMove);

		//
		GameObject newPrefab;
		// Pieces come from InitialInfo during the first fill, from DeadLockInfo while a deadlock
		// rebuild is running, and from the random spawn tables otherwise.
		if( this.InitialGenerate )
		{
			newPrefab = GenerateNewItem( this.InitialInfo , colum , line );
		}else{
			if( this.IsDeadLock )
			{
				newPrefab = GenerateNewItem( this.DeadLockInfo , colum , line );
			}else
			{
				newPrefab = GenerateNewItem();
			}
		}
		this.SetCellValue (newPrefab, colum, line);
	}

	/// <summary>
	/// ブロックを下に移動させる処理
	/// </summary>
	/// <param name="colum">Colum.</param>
	/// <param name="line">Line.</param>
	private void moveCellDown( int colum , int line )
	{
		MoveSettings newMove = new MoveSettings ();
		newMove.fromColumn = colum;
		newMove.fromLine = line;

		// 1つ上からチェック
		for (int i = line - 1; i >= 0; i--) {
			//空き（Null）を判断
			if( this.HexBoard[colum][i] == null )
			{
				newMove.targetColumn = colum;
				newMove.targetLine = i;
			}else{
				break;
			}
		}

		//比較対象データから移動判断
		if (newMove.fromLine != newMove.targetLine) {
			//指定の場所から移動先に移動する
			this.MoveFromTo( newMove.fromColumn , newMove.fromLine , newMove.targetColumn , newMove.targetLine );
			this.AddMoveToList( newMove );
		}
	}

	/// <summary>
	/// 初期移動
	/// </summary>
	/// <param name="column">Column.</param>
	/// <param name="fromLine">From line.</param>
	private void InitMove( int column , int fromLine )
	{
		// Move Cell Down
		for ( int line = fromLine; line < this.HexBoard[column].Count ; line++) 
		{
			if ( this.HexBoard[column][line] != null )
			{
				this.moveCellDown( column , line );
				// With a positive fall delay, each column moves or spawns only one piece and then
				// waits. The column fills one piece at a time over several frames.
				if( this.TimeBeforeFallElement > 0.0f )
				{
					this.DelayBeforeFillColumns[ column ] = this.TimeBeforeFallElement;
					return;
				}
			}
		}

		//上から探索し、一番上にあるカラムを落下させる
		int aNewCreationIndex = 0;
		for (int line = fromLine; line < this.HexBoard[column].Count; line++) 
		{
			if (this.HexBoard [column] [line] == null) 
			{
				this.CreateNewCellAtPos( column , line , aNewCreationIndex );
				aNewCreationIndex++;
				if( this.TimeBeforeFallElement > 0.0f )
				{
					this.DelayBeforeFillColumns[ column ] = this.TimeBeforeFallElement;
					return;
				}
			}
		}
	}

	private void update_FillBoard()
	{
		bool isFillBoard = true;

		//1個消した時ぐらいのディレイ
		if( WaitDestroyBeforeRefill )
		{
			if( Destroys.Count > 0 )
			{
				return;
			}else
			{
				WaitDestroyBeforeRefill = false;
			}
		}

		//----------------------
		// キャラ技ピース出現確認
		CharacterSkillManager charMgr = SimpleSingleton< CharacterSkillManager >.GetInstance;
		for( int cnt = 0 ; cnt < charMgr.PieceStockArray.Length ; ++cnt )
		{
			if( charMgr.PieceStockArray[ cnt ] > 0 )
			{
				// A skill piece replaces a random Normal piece. It is placed only while nothing is
				// being destroyed, so it cannot land on a cell that is about to be cleared.
				if( Destroys.Count > 0 )
				{
					return;
				}
				if( this.AddPopSkillPiece( charMgr.CharaPosToElement( ( CharacterSkillManager.CharacterPosition )cnt ) ) )
				{
					charMgr.PieceStockArray[ cnt ]--;
				}
			}
		}
		// キャラ技ピース生成
		foreach( var aPopSetting in this.PopSkillPieceList )
		{
			if( Destroys.Count > 0 )
			{
				return;
			}
			this.GenerateSkillPiece( aPopSetting );
		}
		// Skill pieces are placed in a frame of their own. The hole scan runs from the next frame
		// on.
		if( this.PopSkillPieceList.Count > 0 )
		{
			this.PopSkillPieceList.Clear();
			return;
		}

		//---------------------- A-1 花火は引き続きここで処理
		if( SimpleSingleton<FeverController>.GetInstance.IsChainBombMode && !StartChainBombModeReserve )
		{
			if( this.Destroys.Count == 0 && FirstBombDestroy )
			{
				this.FirstBombDestroy = false;
			}else{
				return;
			}
		}else if( SimpleSingleton<FeverController>.GetInstance.IsInFever )
		{
			//花火の生成
			foreach( var aHanabi in this.PopHanabiList )
			{
				if( this.Destroys.Count > 0 )
				{
					return;
				}
				this.GenerateHanabiItem( aHanabi );
			}
		}
		// Queued fireworks are only placed during fever. The list is cleared either way, so a
		// queue built outside fever is discarded.
		this.PopHanabiList.Clear();
		//----------------------

		//盤面のヌケチェック
		for (int column = 0 ; column < this.Column ; column++) 
		{
			for (int line = 0; line < this.HexBoard[column].Count; line++) 
			{
				//ブロックのヌケを発見
				if (this.HexBoard [column] [line] == null) 
				{
					isFillBoard = false;

					// A column with a pending destroy or an unexpired delay is not refilled in
					// this frame. It still counts as unfilled, so the state stays in FillBoard.
					if (this.Destroys.Exists ( x => x.targetColumn == column ) || this.DelayBeforeFillColumns[ column ] > 0 )
					{
						continue;
					}

					this.InitMove( column , line );
				}
			}
		}

		//ブロックに穴があることと、削除リストが空であることを条件に
		isFillBoard &= this.Destroys.Count == 0;

		if (isFillBoard) {
			//更新待ちステートにしている
			this.stateMachine.SetState ((int)States.WaitMoves, false);
			this.InitialGenerate = false;
		}
	}

	private void onEnter_WaitMoves()
	{
		this.IsDirty = false;
	}
	private void update_WaitMoves()
	{
		// New destroys or a dirty flag send the board back to refilling.
		if( this.Destroys.Count > 0 || this.IsDirty )
		{
			this.stateMachine.SetState ((int)States.FillBoard, false);
		}

		//更新待ち状態で、移動アイテムが存在しない状態になったら、完了ステートに設定する
		if (this.Moves.Count == 0) {
			this.stateMachine.SetState( ( int )States.Wait , false );
			this.ForceReadyForSelection ();
		}
	}

	private void onEnter_Wait()
	{

	}

	public bool IsWaitHanabi()
	{
		return this.stateMachine.GetState() == (int)States.WaitHanabi;
	}

	private void onEnter_WaitHanabi()
	{
		SimpleSingleton<PhaseManager>.GetInstance.StartHanabi();
		this.InitHanabiExplosion();
	}
	private void update_WaitHanabi()
	{
		this.UpdateHanabiExplosion();
	}
	private void onExit_WaitHanabi()
	{
		this.ExitHanabiExplosion();
		SimpleSingleton<PhaseManager>.GetInstance.EndHanabi();
	}

	public bool IsWaitSkill()
	{
		return this.stateMachine.GetState() == (int)States.WaitSkill;
	}

	private void onEnter_WaitSkill()
	{
		SimpleSingleton<PhaseManager>.GetInstance.StartSkill();

		//まずフィーバー以外なら背景を黒く
		if (!SimpleSingleton<FeverController>.GetInstance.IsInFever) {
			//カットインエフェクト入れ込んだ為、演出のタイミング調整しなければならなくなった。
			SimpleSingleton<FeverController>.GetInstance.backgroundAnim(true);
			skillPhase = WaitSkillPhase.Start;
			skillTimer = 0.3f;
		}else{
			//同時に直接実行フェーズに設定する
			skillPhase = WaitSkillPhase.Execute;
		}
		SoundMaster.PlaySound("SE/SE18");
	}

	private void update_WaitSkill()
	{
		switch( skillPhase )
		{
		case WaitSkillPhase.Start:
			skillTimer -= Time.deltaTime;
			if( skillTimer <= 0 )
			{
				skillTimer = 0;
				skillPhase = WaitSkillPhase.Execute;
			}
			break;
		case WaitSkillPhase.Execute:
		{
			//実行
			int colum = -1 , line = -1;
			this.getCoordFromClickableObject( this.skillClickedObj , out colum , out line );
			this.skillClickedHex.ExecuteSkill( colum , line );
			this.WaitDestroyBeforeRefill = false;
			//更新フラグ立てる
			this.IsDirty = true;

			skillPhase = WaitSkillPhase.End;
			skillTimer = 1.0f;
		}
			break;
		case WaitSkillPhase.End:
			skillTimer -= Time.deltaTime;
			// After execution, the board waits at least 1 s and until the cut-in has gone before
			// it leaves the skill state.
			if( skillTimer <= 0 )
			{
				skillTimer = 0;
				if ( SimpleSingleton<SkillCutInEffect>.GetInstance.GetSkillCutInObject () == null ) {
					// In chain bomb mode the board goes straight to Wait, because refill is
					// handled by the firework sequence.
					if (SimpleSingleton<FeverController>.GetInstance.IsChainBombMode)
					{
						this.stateMachine.SetState ((int)States.Wait, false);
					}else
					{
						this.stateMachine.SetState ((int)States.FillBoard, false);
					}
				}
			}
			break;
		}
	}
	private void onExit_WaitSkill()
	{
		//背景を元に戻す
		if (!SimpleSingleton<FeverController>.GetInstance.IsInFever) {
			SimpleSingleton<FeverController>.GetInstance.backgroundAnim(false);
		}
		SimpleSingleton<PhaseManager>.GetInstance.EndSkill();
	}

	/// <summary>
	/// <para>そのマスが隣に居るのかを判定する処理</para>
	/// <para>右、左、上、下と斜めの方向で判定しています。</para>
	/// <para>  2次元配列で行と列、colunmで向きをずらすように対応済み</para>
	/// </summary>
	/// <returns><c>true</c>, if neighbour was ised, <c>false</c> otherwise.</returns>
	/// <param name="column1">Column1.</param>
	/// <param name="line1">Line1.</param>
	/// <param name="column2">Column2.</param>
	/// <param name="line2">Line2.</param>
	public bool IsNeighbour( int column1, int line1, int column2, int line2)
	{
		bool retResult = false;

		// Because odd columns sit half a row higher, an even column touches the neighbouring
		// columns at the same line and at line-1, and an odd column touches them at the same line
		// and at line+1. Keep this in step with get2DScreenPosFromCoord and SearchNeighbourHex.
		if (column1 % 2 == 0)
		{
			if ((( column1 - column2 == -1 ) && ( line1 - line2 == 0 ))
		    	|| (( column1 - column2 == -1 ) && ( line1 - line2 == 1 ))
		    	|| (( column1 - column2 == 1 ) && ( line1 - line2 == 0 ))
		    	|| (( column1 - column2 == 1 ) && ( line1 - line2 == 1 ))
		    	|| (column1 - column2 == 0 && ( Mathf.Abs(line1 - line2) <= 1 ))) 
			{
				retResult = true;
			}
		}else{
			if ((( column1 - column2 == -1 ) && ( line1 - line2 == 0 ))
			    || (( column1 - column2 == -1 ) && (line1 - line2 == -1 ))
			    || (( column1 - column2 == 1 ) && ( line1 - line2 == 0 )) 
			    || (( column1 - column2 == 1 ) && ( line1 - line2 == -1 ))
			    || (column1 - column2 == 0 && ( Mathf.Abs(line1 - line2) <= 1 ))) 
			{
				retResult = true;
			}
		}
		return retResult;
	}

	private bool IsNeighbour( GameObject clickableZone1 , GameObject clickableZone2 )
	{
		int columnFirst, lineFirst;
		this.getCoordFromClickableObject( clickableZone1 , out columnFirst , out lineFirst );
		
		int columnLast, lineLast;
		this.getCoordFromClickableObject( clickableZone2 , out columnLast , out lineLast );
		
		//指定オブジェクトの上下の条件を指定しているのを、隣接の条件に変更している
		bool isNeighbour = this.IsNeighbour( columnFirst , lineFirst , columnLast , lineLast );

		return isNeighbour;
	}

	private void refreshSelectionColor()
	{
		//一時保管している削除対象ブロックの情報を全て表示し直し
		foreach( var item in this.SelectedZones )
		{
			this.setClickableObjColor( item , Color.cyan );
		}
		//最後の要素を重ねて表示している
		this.setClickableObjColor ( this.SelectedZones [ SelectedZones.Count - 1 ] , Color.grey );
	}

	private void unselectClickedZone( GameObject clickableObj )
	{
		this.setClickableObjColor( clickableObj , Color.white );
		Hex hex = this.getHexFromClickable( clickableObj );
		if( hex != null )
		{
			hex.OnUnselect ();
		}
	}

	//重複カラーを指定していることから、色相を変更する（The UnityCでは処理できない為未実装）
	private void setClickableObjColor( GameObject clickableObj , Color color )
	{

	}

	private void TryReturn( GameObject clickedObj )
	{
		//一つ前に選択したハニーに戻ったら、最後の選択を解除する
		if (SelectedZones.Count >= 2 && clickedObj == this.SelectedZones[SelectedZones.Count - 2]) 
		{
			this.unselectClickedZone( this.SelectedZones[ SelectedZones.Count - 1 ] );
			this.SelectedZones.RemoveAt( this.SelectedZones.Count - 1 );
			this.refreshSelectionColor();
			//Selection move callback
			if( OnSelectionRemoved != null )
			{
				OnSelectionRemoved();
			}
		}
	}

	/// <summary>
	/// ドラックしたブロックの情報を収集する処理です。
	/// </summary>
	/// <param name="clickedObj">Clicked object.</param>
	public void AddClickedZones (GameObject clickedObj)
	{
		// Dragging back onto an already selected cell only undoes the last step, and only when
		// that cell is the one before the last.
		if( this.SelectedZones.Contains( clickedObj ) )
		{
			this.TryReturn( clickedObj );
			return;
		}

		//該当の行（column）と列（line）から2次元配列の塊を取得する
		Hex clickedHex = this.getHexFromClickable( clickedObj );
		if( clickedHex == null || !clickedHex.CanBeSelected )
		{
			return;
		}

		if (this.SelectedZones.Count > 0) {
			//1つでも選択されていたら、直近に選択した塊の全方位確認
			bool isNeighbour = this.IsNeighbour (this.SelectedZones [this.SelectedZones.Count - 1], clickedObj);
			if( !isNeighbour )
			{
				return;
			}
			
			var lastData = this.getHexFromClickable( this.SelectedZones[ this.SelectedZones.Count - 1 ] );
			if( lastData == null )
			{
				return;
			}
			
			//基本爆弾はドラックで選択できない
			if( lastData.Type != ItemTypes.Normal )
			{
				return;
			}
			
			//予期せぬクリックは出てこない、基本爆弾はドラックで選択できない
			if( clickedHex.Type != ItemTypes.Normal )
			{
				return;
			}
			
			//要素が違ったら、予期せぬクリックが出てくる
			if( lastData.Element != clickedHex.Element )
			{
				return;
			}
		}
		SoundMaster.PlaySound("SE/SE25");
		this.SelectedZones.Add (clickedObj);
		clickedHex.OnSelect ();
		//選択ブロックの更新処理
		this.refreshSelectionColor ();
		//Selection move callback
		if( OnSelectionAdded != null )
		{
			OnSelectionAdded();
		}
	}

	private void tryValidateItem( GameObject clickedObj )
	{	
		var currItem = this.getHexFromClickable( clickedObj );
		if ( currItem != null && currItem.Type != ItemTypes.Normal )
		{
			//A-1 キャラ技用、爆弾かキャラ技か？
			//時間切れの場合はスキル使用を禁止する
			if (SimpleSingleton<PhaseManager>.GetInstance.IsTimeOver()) {
				return;
			}

			if( currItem.Type == ItemTypes.CharacterSkill )
			{
				skillClickedObj = clickedObj;
				skillClickedHex = currItem;

				//スキルフェーズへ移行
				this.stateMachine.SetState( ( int )States.WaitSkill , false );
			}
		}
	}

	/// <summary>
	/// <para>ブロックを離したイベント</para>
	/// </summary>
	public void CancelReleaseClickedZones ()
	{
		foreach (GameObject item in this.SelectedZones) 
		{
			this.unselectClickedZone( item );
		}
		this.SelectedZones.Clear ();
		//Selection callback
		if( OnSelectionCleared != null )
		{
			OnSelectionCleared();
		}
	}

	/// <summary>
	/// 指定の連鎖数から、花火を生成するように調整されている
	/// </summary>
	/// <returns><c>true</c>, if pop hanabi counter was ised, <c>false</c> otherwise.</returns>
	/// <param name="counter">Counter.</param>
	public bool IsPopHanabiCounter(int counter)
	{
		// Fireworks appear at selection count relaxval and then every 3rd count up to 12, and
		// after that at 13 and every 2nd count. With base 4 and relaxation 0, this gives 4, 7, 10,
		// 13, 15, 17 and so on.
		int relaxval = this.PopHanabiThresholdBase - this.HanabiConditionRelaxation;
		if (counter >= relaxval) 
		{
			if (counter < 13) 
			{	//13までは３の薄切りで花火発生
				counter -= relaxval;
				return (0 == counter % 3);
			} else 
			{	//13からは２の薄切りで花火発生
				counter -= 13;
				return (0 == counter % 2);
			}
		}
		return false;
	}

	/// <summary>
	/// ドラック離した時の処理です
	/// </summary>
	public void ReleaseClickedZones ()
	{
		//選択中の表示を解除する
		foreach (GameObject item in this.SelectedZones)
		{
			this.unselectClickedZone( item );
		}
		// Three or more cells clear the selection. A single cell may trigger a skill piece, and
		// two cells do nothing.
		if (this.SelectedZones.Count >= 3) 
		{
			//選択数で音の種類を変更
			if (this.SelectedZones.Count <= 4)
			{
				SoundMaster.PlaySound("SE/SE01");
			} else if (this.SelectedZones.Count <= 7) 
			{
				SoundMaster.PlaySound("SE/SE02");
			} else 
			{
				SoundMaster.PlaySound("SE/SE03");
			}

			//フィーバー中か判定を一時変数にする
			bool isInFever = SimpleSingleton<FeverController>.GetInstance.IsInFever;
			//Selection callback
			if( OnSelectionValidation != null )
			{
				OnSelectionValidation();
			}
			//Guard break
			if( OnSelectionGuardBreak != null )
			{
				OnSelectionGuardBreak( SelectedZones );
			}

			//離されて消えるとき、盤面更新フラグを立てる
			IsDirty = true;
			int zoneIndex = 0;
			int validatedCount = 0;
			GameObject beforeObj = null;
			while (this.SelectedZones.Count > 0) {
				int colum = -1 , line = -1;
				this.getCoordFromClickableObject( this.SelectedZones[0] , out colum , out line );
				if( colum >= 0 && line >= 0 ){
					validatedCount++;
					// validatedCount is the 1-based position in the drag. The firework is aimed
					// using the previously dragged cell.
					if( isInFever && this.IsPopHanabiCounter( validatedCount ) )
					{
						//花火の配置情報を作成
						this.AddToPopHanabiList( colum , line , beforeObj );
					}
					// Destruction is staggered along the drag order. With a 0.05 delay, the fifth
					// piece goes at 0.2 s.
					this.AddToDestroyList (colum, line , zoneIndex * this.ValidatedElementDestructionDelay , HexDestroyReason.ValidationByPlayer );
				}
				beforeObj = this.SelectedZones [0];
				this.SelectedZones.RemoveAt ( 0 );
				zoneIndex ++;
			}
		}else if( SelectedZones.Count == 1 ){
			tryValidateItem( SelectedZones[0] );
		}
		this.SelectedZones.Clear ();
		//Selection callback
		if( OnSelectionCleared != null )
		{
			OnSelectionCleared();
		}
	}

	public void RefreshBoard()
	{
		this.stateMachine.SetState ((int)States.FillBoard, false);
	}

	/// <summary>
	/// None uses this handler for enter, update and exit, and the other states use it for their
	/// unused hooks.
	/// </summary>
	private void dummyState()
	{
		//何も処理しないダミーステート
	}

	/// <summary>
	/// 移動メソッド
	/// </summary>
	private void updateMoves()
	{
		foreach( var aMove in this.Moves )
		{
			// This is the same protection as in MoveFromTo. It is applied for every frame of a
			// move whose start cell is in the selection.
			if( aMove.fromColumn >= 0 && aMove.fromLine >= 0 && 
			    aMove.fromColumn < this.HexBoard.Count && aMove.fromLine < this.HexBoard [aMove.fromColumn].Count && 
			    this.SelectedZones.Contains( this.ClickableZones[aMove.fromColumn][aMove.fromLine] ) )
			{
				//1要素目以外が動く場合があるので、管理下のZonesを全面解放する
				//例）オセロの市松みたいなフォームの所に強い爆弾を入れて、離したブロックが何処かに動くと起こる
				this.CancelReleaseClickedZones();
			}
			aMove.currentTimer += Time.deltaTime;
			
			//スクリーン位置の移動
			Vector3 screenPos = this.get2DScreenPosFromCoord( aMove.fromColumn , aMove.fromLine );
			Vector3 screenPosTarget = this.get2DScreenPosFromCoord( aMove.targetColumn , aMove.targetLine );
			// The piece interpolates linearly from its start cell to its target over FallDownTime.
			// Start cells above the board are placed by the same formula.
			Vector3 nextPosition = Vector3.Lerp( screenPos , screenPosTarget , aMove.currentTimer / this.FallDownTime );

			//新規ブロック生成が出来ていないタイミングでのエラー回避
			if( HexBoard[aMove.targetColumn][aMove.targetLine] != null )
			{
				this.HexBoard [aMove.targetColumn] [aMove.targetLine].transform.localPosition = nextPosition;
			}else
			{
				// If the target cell is empty, the move is forced to finish this frame.
				aMove.currentTimer = this.FallDownTime;
			}

			//パラメータに対して、指定のタイムに達した場合当たり判定を生成
			if( aMove.currentTimer >= this.FallDownTime )
			{
				if( this.HexBoard [aMove.targetColumn] [aMove.targetLine] != null )
				{
					this.HexBoard [aMove.targetColumn] [aMove.targetLine].GetComponent<Hex> ().OnFallOver ();
				}
				aMove.toDelete = true;
			}
		}

		//指定の位置に達したのを確認したら削除する
		this.Moves.RemoveAll (x => x.toDelete);
	}

	/// <summary>
	/// 盤面に生成できるキャラ技ピースの数が残っていたらリストに追加し、
	/// 存在していて、生成した場合はtrueを返す。
	/// </summary>
	private bool AddPopSkillPiece( ItemElements inElem )
	{
		var matchHexes = new List< PopCharacterSkillPieceSetting >();
		for( int cnt = 0 ; cnt < SimpleSingleton< Board >.GetInstance.HexBoard.Count ; ++cnt )
		{
			for( int cnt2 = 0 ; cnt2 < SimpleSingleton< Board >.GetInstance.HexBoard[ cnt ].Count ; ++cnt2 )
			{
				if( SimpleSingleton< Board >.GetInstance.HexBoard[ cnt ][ cnt2 ] == null )
				{
					continue;
				}
				var hex = SimpleSingleton< Board >.GetInstance.HexBoard[ cnt ][ cnt2 ].GetComponent< Hex >();
				if( hex.Type != ItemTypes.Normal )
				{
					continue;
				}
				if( hex.Element != inElem )
				{
					continue;
				}
				if( hex.CanBeSelected )
				{
					var pop = new PopCharacterSkillPieceSetting();
					pop.column = cnt;
					pop.line = cnt2;
					pop.element = inElem;
					matchHexes.Add( pop );
				}
			}
		}
		if( matchHexes.Count > 0 )
		{
			// NGUITools.RandomRange includes both ends, so every matching cell can be picked.
			this.PopSkillPieceList.Add( matchHexes[ NGUITools.RandomRange( 0, matchHexes.Count - 1 ) ] );
			return true;
		}
		return false;		
	}

	public Hanabi.ItemHanabi GetHanabiType( ItemElements element )
	{
		if( TELDAZAUser.GameDeck != null )
		{
			if( TELDAZAUser.GameDeck.LeaderCard != null && 
			    ( ( int )TELDAZAUser.GameDeck.LeaderCard.getCardType() + 1 ) == ( int )element )
			{
				return ( Hanabi.ItemHanabi )( TELDAZAUser.GameDeck.LeaderCard.fireworkType );
			}
			if( TELDAZAUser.GameDeck.DeckCard1 != null && 
			    ( ( int )TELDAZAUser.GameDeck.DeckCard1.getCardType() + 1 ) == ( int )element )
			{
				return ( Hanabi.ItemHanabi )( TELDAZAUser.GameDeck.DeckCard1.fireworkType );
			}
			if( TELDAZAUser.GameDeck.DeckCard2 != null && 
			    ( ( int )TELDAZAUser.GameDeck.DeckCard2.getCardType() + 1 ) == ( int )element )
			{
				return ( Hanabi.ItemHanabi )( TELDAZAUser.GameDeck.DeckCard2.fireworkType );
			}
			if( TELDAZAUser.GameDeck.DeckCard3 != null && 
			    ( ( int )TELDAZAUser.GameDeck.DeckCard3.getCardType() + 1 ) == ( int )element )
			{
				return ( Hanabi.ItemHanabi )( TELDAZAUser.GameDeck.DeckCard3.fireworkType );
			}
			if( TELDAZAUser.GameDeck.DeckCard4 != null && 
			    ( ( int )TELDAZAUser.GameDeck.DeckCard4.getCardType() + 1 ) == ( int )element )
			{
				return ( Hanabi.ItemHanabi )( TELDAZAUser.GameDeck.DeckCard4.fireworkType );
			}
		}
		// The int overload of Random.Range excludes the upper bound, and starting at 1 skips None.
		// The result is a random non-None firework type.
		return ( Hanabi.ItemHanabi )( UnityEngine.Random.Range( 
			1 , 
			System.Enum.GetValues( typeof( Hanabi.ItemHanabi ) ).Length 
			) );
	}

	/// <summary>
	/// 花火を生成するリストを追加する処理
	/// </summary>
	/// <param name="column">Column.</param>
	/// <param name="line">Line.</param>
	/// <param name="fromObj">From object.</param>
	private void AddToPopHanabiList( int column , int line , GameObject fromObj )
	{
		var popHanabi = new PopHanabiSetting();
		popHanabi.column = column;
		popHanabi.line = line;
		var destData = HexBoard [column] [line].GetComponent<Hex>();
		popHanabi.element = destData.Element;
		//花火は4方向（左右、上下）で選択し、エレメンに対して花火を作るように生成している
		//生成される花火は、指定されている方向の花火で、2種のエレメントで生成し、直線に打ち上げる
		if( fromObj.transform.localPosition.x < destData.transform.localPosition.x )
		{
			//Left
			if( fromObj.transform.localPosition.y > destData.transform.localPosition.y )
			{
				popHanabi.fromType = Hex.FromType.fromLeftTop;
			}else
			{
				popHanabi.fromType = Hex.FromType.fromLeftBottom;
			}
		}else if( fromObj.transform.localPosition.x > destData.transform.localPosition.x )
		{
			//Right
			if( fromObj.transform.localPosition.y > destData.transform.localPosition.y )
			{
				popHanabi.fromType = Hex.FromType.fromRightTop;
			}else
			{
				popHanabi.fromType = Hex.FromType.fromRightBottom;
			}
		}else if( fromObj.transform.localPosition.y > destData.transform.localPosition.y )
		{
			//Top
			popHanabi.fromType = Hex.FromType.fromTop;
		}else
		{
			//Bottom
			popHanabi.fromType = Hex.FromType.fromBottom;
		}
		
		//生成する花火の選択をしている、ランダム色から生成するハニー状態で花火を生成していると
		popHanabi.hanabiType = this.GetHanabiType ( destData.Element );
		
		//生成する花火情報をリストに追加
		this.PopHanabiList.Add (popHanabi);
	}

	/// <summary>
	/// 削除する情報を削除予定リストに登録する処理
	/// </summary>
	/// <param name="column">Column.</param>
	/// <param name="line">Line.</param>
	/// <param name="timeToLive">Time to live.</param>
	/// <param name="destroyReason">Destroy reason.</param>
	public void AddToDestroyList( int column , int line , float timeToLive , HexDestroyReason destroyReason )
	{
		GameObject target = this.HexBoard [column] [line];
		if( target == null )
		{
			return;
		}
		
		//処理でこの削除エレメントが処理されていないか探索する
		DestroySettings aObject = this.Destroys.Find (x => x.target == target);
		if (aObject == null) 
		{
			aObject = this.NewDestroys.Find (x => x.target == target);
		}
		if( aObject == null )
		{
			aObject = new DestroySettings();
			aObject.targetColumn = column;
			aObject.target = this.HexBoard [column] [line];
			aObject.timeToLive = timeToLive;
			target.GetComponent<Hex> ().OnAddedToDestroyList ( destroyReason );
			this.NewDestroys.Add (aObject);
		}else{
			//削除予定時間の短い方を選択している
			//つまりハニーの中心で削除され、速い削除モジュールを削除予定のリストに登録している為、後から指定オブジェクトが登録された場合はこの処理がされる
			aObject.timeToLive = Mathf.Min( aObject.timeToLive , timeToLive );
		}

		aObject.destroyReason = destroyReason;
	}

	/// <summary>
	/// 削除処理
	/// </summary>
	private void updateDestroy()
	{
		// Chain bomb mode is only started once the board is idle, full and not running a skill.
		if( StartChainBombModeReserve && this.IsBoardReady && this.CheckBoardFill() && !this.IsWaitSkill() )
		{	//ここがメインの処理、クリアしてWaitStateになったタイミングでスタートする
			this._StartChainBombMode();
			StartChainBombModeReserve= false;
		}

		//削除予定リストを、更新するリストに追加しているポイント
		this.Destroys.AddRange( this.NewDestroys );
		this.NewDestroys.Clear ();
		//foreach削除しているストを削除していく
		foreach (DestroySettings aDestroy in this.Destroys) 
		{
			//削除する為のクールタイムを引いている
			aDestroy.timeToLive -= Time.deltaTime;
			//クールタイムが終わったら削除情報を作るように設定
			if( aDestroy.timeToLive < 0 )
			{
				bool isDestructionValidated = true;
				if( aDestroy.target != null )
				{
					int aColumn = -1,aLine = -1;
					this.getCoordFromHexObject( aDestroy.target , out aColumn , out aLine );
					// The target is no longer on the board, for example because it was replaced or
					// already cleared, so the entry is dropped without calling Destroy.
					if( aColumn < 0 || aLine < 0 )
					{
						aDestroy.toDelete = true;
						continue;
					}else {
						isDestructionValidated = aDestroy.target.GetComponent<Hex> ().Destroy ( aColumn , aLine , aDestroy.destroyReason );
						var aHex = aDestroy.target.GetComponent<Hex>();
						if( aHex.Type == ItemTypes.Hanabi && !aHex.isSkillExecuted )
						{
							ScoreManager.NowHanabicombo++;
							PlayInformation.AddHanabiExplosionCombo();
						}

						// When Destroy returns false the piece stays on the board, and its entry
						// stays in the list. Because timeToLive is already below zero, the destroy
						// is retried every frame.
						if( isDestructionValidated )
						{
							this.SetCellValue( null , aColumn , aLine );
							//座標位置の生成をディレイさせている
							//これだけが理由では無い
							this.DelayBeforeFillColumns[ aColumn ] = this.TimeBeforeFillColumn;

							//
							if( !SimpleSingleton<FeverController>.GetInstance.IsChainBombMode )
							{
								//盤面のリロードを掛けている
								this.IsDirty = true;
							}
						}
					}
				}
				if( isDestructionValidated )
				{
					//削除作業が完了しているので、削除完了フラグを建てて、以下のremoveAllで削除リストから削除
					aDestroy.toDelete = true;
				}
			}
		}
		//指定の位置まで到達したら要素をリストから削除
		this.Destroys.RemoveAll (x => x.toDelete);
	}

	/// <summary>
	/// 指定オブジェクトの移動、削除を触る関数
	/// </summary>
	private void Update ()
	{
		//時間経過で、ステートもUpdate更新を成立させている
		this.stateMachine.Update ();
		this.updateMoves ();
		this.updateDestroy ();

		//自動判定追記
		CheckNeighbour ();
		//ガイド処理追記
		UpdateGuide ();


		for (int i = 0; i < this.DelayBeforeFillColumns.Count ; i++) 
		{
			//削除後のディレイを引いている
			this.DelayBeforeFillColumns[ i ] -= Time.deltaTime;
			//0未満にならないようMath Max
			this.DelayBeforeFillColumns[ i ] = Mathf.Max( this.DelayBeforeFillColumns[ i ] , 0 );
		}
	}

	public bool IsBoardReady
	{
		get
		{
			return this.stateMachine.GetState() == (int)States.Wait;
		}
	}

	public void StartChainBombMode()
	{
		StartChainBombModeReserve = true;
	}
	private void _StartChainBombMode()
	{
		if (this.HanabiCount > 0) 
		{
			FirstBombDestroy = true;
			this.CancelReleaseClickedZones();

			// NGUITools.RandomRange includes both ends, so the upper bound is HanabiCount - 1.
			int randomTarget = NGUITools.RandomRange( 0 , this.HanabiCount - 1 );
			int counter = 0;
			for (int i = 0; i < this.HexBoard.Count; i++) 
			{
				for (int j = 0; j < this.HexBoard[i].Count; j++) 
				{
					if (this.HexBoard [i] [j] != null)
					{
						var instance = this.HexBoard [i] [j].GetComponent<Hex> ();
						if (instance.Type == ItemTypes.Hanabi) 
						{
							// The target is the randomTarget-th firework in column-major scan
							// order.
							if (counter == randomTarget) 
							{
								//初めの花火を指定する為の判定処理
								AddToDestroyList( i , j , 0 , HexDestroyReason.ValidationByPlayer );
								this.HanabiCount--;
								//その他の削除を開始する
								this.stateMachine.SetState( (int)States.WaitHanabi , false );
								return;
							}
							counter++;
						}
					}
				}
			}
		}else
		{
			SimpleSingleton<FeverController>.GetInstance.EndChainBombMode ();
		}
	}

	//---------------------------------------------------------------------------------
	//自動判定執行			①３並びのチェック			②３並びなし						
	//						   配置継続					   自動判定
	private void InitDeadLockWork()
	{
		//履歴保存用の箱を生成
		DeadLockInfo = new List< List< Board.HexInfo > >();
		for (int i = 0; i < this.Column; i++) 
		{
			List< Board.HexInfo > buff = new List<Board.HexInfo>();
			for (int j = 0; j < this.Line; j++) 
			{
				buff.Add( new Board.HexInfo() );
			}
			DeadLockInfo.Add( buff );
		}

		//盤面チェック用配列生成
		CheckList = new bool[ this.Column , this.Line ];
	}

	//モーションが他にあるか
	private bool IsSkip()
	{
		bool result = false;
		// Any fall, pending destroy or active drag stops the deadlock check and the guide.
		if (this.Moves.Count > 0 || this.Destroys.Count > 0 || this.SelectedZones.Count > 0) 
		{
			result = true;
		}
		return result;
	}

	//盤面の値チェック
	private bool CheckColumnLine( int column , int line)
	{
		//盤面値の外チェック
		bool result = true;
		if (column < 0 || column >= this.Column || line < 0 || line >= this.Line) 
		{
			result = false;
		}
		return result;
	}

	//配置情報取得
	private bool CheckHexBoard( int column , int line)
	{
		//盤面値の外チェック
		if (CheckColumnLine (column, line) == false) 
		{
			return false;
		}

		//下準備の設定が出来ているか -> してる為、配置あり：true( に一致 )となる。する前は０で配置なし：false( に一致 )となる
		bool result = ( HexBoard[ column ][ line ] == null ) ? false : true;
		return result;
	}

	//同じ色めりするか
	private bool CompareNeighbourHex( int column_a , int line_a , int column_b , int line_b , bool board)
	{
		//同テーブル上でチェック
		if (CheckColumnLine (column_a, line_a) == false || CheckColumnLine (column_b, line_b) == false) 
		{
			return false;
		}

		//見るのは (board == ture)なら盤面; (board == false)なら情報テーブル
		if( board )
		{
			//盤面データに置いて配置が無ければ対象外
			if (HexBoard [column_a] [line_a] == null)
			{
				return false;
			}
			if (HexBoard [column_b] [line_b] == null)
			{
				return false;
			}
			//配置後の要素取得
			Hex a_hex = HexBoard [column_a] [line_a].GetComponent<Hex>();
			Hex b_hex = HexBoard [column_b] [line_b].GetComponent<Hex>();
			//ハイライトが含まれていないことをチェック。ハイライトの場合は対象外。
			//条件を増やせば、シールド外し等の対応が出来るかもしれない
			if( a_hex.Type == ItemTypes.Normal && b_hex.Type == ItemTypes.Normal )
			{
				return ( a_hex.Element == b_hex.Element );
			}
		}else
		{
			//ハイライトが含まれていないことをチェック
			if( DeadLockInfo [column_a] [line_a].type == ItemTypes.Normal && 
			    DeadLockInfo [column_b] [line_b].type == ItemTypes.Normal )
			{
				return ( DeadLockInfo[ column_a ][ line_a ].element == DeadLockInfo[ column_b ][ line_b ].element );
			}
		}
		return false;	//配置なし
	}

	//繋がりレベルの設定
	private bool SearchNeighbourHex( int column , int line , bool board )
	{
		//座標情報チェック
		if (CheckColumnLine (column, line) == false) 
		{
			return false;
		}
		
		//チェック済みなら対象外
		if (CheckList[ column , line ] == true) 
		{
			return false;
		}
		//Listを見る前にチェックを持たせている
		CheckList[ column , line ] = true;



		if( board )
		{
			ChainItem.Add( HexBoard[ column ][ line ] );
			//キャラ技は３個に数える
			if( HexBoard[ column ][ line ].GetComponent<Hex>().Type == ItemTypes.CharacterSkill )
			{
				ChainItem.Add( HexBoard[ column ][ line ] );
				ChainItem.Add( HexBoard[ column ][ line ] );
			}
		}else
		{
			ChainItem.Add( null );
			//キャラ技は３個に数える
			if( DeadLockInfo[ column ][ line ].type == ItemTypes.CharacterSkill )
			{
				ChainItem.Add( null );
				ChainItem.Add( null );
			}
		}

		//各位置に対するコンペトークンを実行する
		if (CompareNeighbourHex (column, line, column, line-1,board)) 
		{
			SearchNeighbourHex( column , line-1,board );
		}
		if (CompareNeighbourHex (column, line, column, line+1,board)) 
		{
			SearchNeighbourHex (column, line+1,board);
		}
		if (CompareNeighbourHex (column, line, column-1, line,board)) 
		{
			SearchNeighbourHex (column-1, line,board);
		}
		if (CompareNeighbourHex (column, line, column+1, line,board)) 
		{
			SearchNeighbourHex (column+1, line,board);
		}
		// These diagonal offsets must match IsNeighbour. Otherwise the deadlock check and the
		// guide would count groups that the player cannot actually drag.
		if (column % 2 == 0) 
		{
			if ( CompareNeighbourHex ( column , line , column-1 , line-1 , board ) )
			{
				SearchNeighbourHex (column-1, line-1,board);
			}
			if ( CompareNeighbourHex (column, line, column+1, line-1,board)) 
			{
				SearchNeighbourHex (column+1, line-1,board);
			}
		}else
		{
			if ( CompareNeighbourHex (column, line, column-1, line+1,board))
			{
				SearchNeighbourHex (column-1, line+1,board);
			}
			if ( CompareNeighbourHex (column, line, column+1, line+1,board))
			{
				SearchNeighbourHex (column+1, line+1,board);
			}
		}
		return false;
	}

	//検索処理
	private bool CheckNeighbourHex( bool board)
	{
		//盤面情報を一時格納モジュールからじかん毎のチェックモジュールに変換している処理
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				CheckList[i,j] = false;
			}
		}

		//同色チェイン判定
		ChainData.Clear();
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				if( CheckList[ i , j ] == false )
				{
					ChainItem = new List< GameObject >();
					SearchNeighbourHex( i , j , board );
					ChainData.Add( ChainItem );
				}
			}
		}
		
		//３並びチェック
		bool result = true;	//盤面上に同色３並びなし
		for (int i = 0; i < ChainData.Count; i++) 
		{
			//指定の列数状態であるかチェック
			if( ChainData[i].Count > 2 )
			{
				result = false;
			}
		}
		
		// During fever, any firework still on the board counts as an available move, so the board
		// is not reshuffled.
		if (result == true && SimpleSingleton<FeverController>.GetInstance.IsInFever) 
		{
			if (this.CheckHexBoardHanabi () > 0) 
			{
				//花火がまだあったら同色並びでなくする
				result = false;
			}
		}

		if( board )
		{
			this.IsDeadLock = result;
		}
		return result;
	}

	//現在の情報を保存
	private void GetHexInformation()
	{
		//配置のある盤面情報の対策
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				DeadLockInfo [i] [j].Clear ();
				if (HexBoard [i] [j] != null) 
				{
					Hex hux = HexBoard [i] [j].GetComponent<Hex>();
					DeadLockInfo [i] [j].type = hux.Type;
					DeadLockInfo [i] [j].element = hux.Element;

					if( hux.Type == ItemTypes.BombApple )
					{
						BombApple AppleHex = HexBoard [i] [j].GetComponent<BombApple>();
						DeadLockInfo [ i ] [ j ].switchCount = AppleHex.SwitchCount;
					}else if( hux.Type == ItemTypes.Hanabi )
					{
						Hanabi HanabiHex = HexBoard [i] [j].GetComponent<Hanabi>();
						DeadLockInfo [ i ] [ j ].fromType = HanabiHex.fromType;
						DeadLockInfo [ i ] [ j ].hanabiType = HanabiHex.hanabiType;
					}
				}
			}
		}
	}
	//配置シャッフル
	private void ShuffleHexNormal()
	{
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				//指定する列数と行数の最低値と最大値を引いて情報を作る
				int lotA = UnityEngine.Random.Range( 0 , this.Column * this.Line );
				int lotB = UnityEngine.Random.Range( 0 , this.Column * this.Line );
				//指定の１件分個数、１行分で割り、指定の行指定を結果として取得する
				int colA = lotA / this.Line;
				int colB = lotB / this.Line;
				//与えられた値を列数で割ったると、あまり数が出る指定の行の指定を取得する
				int linA = lotA % this.Line;
				int linB = lotB % this.Line;
				
				//どちらかでも通常配置以外だったら対象外
				if ( DeadLockInfo[colA][linA].type != ItemTypes.Normal || DeadLockInfo[colB][linB].type != ItemTypes.Normal )
				{
					continue;
				}
				
				//その他は、配置を交換して対象配置を保存し直している
				Board.HexInfo buff = DeadLockInfo[colA][linA];
				DeadLockInfo[colA][linA] = DeadLockInfo[colB][linB];
				DeadLockInfo[colB][linB] = buff;
			}
		}
	}

	//ランダム配置
	private void RandomHexNormal()
	{
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				//対象が通常配置であるか
				if( DeadLockInfo[ i ][ j ].type != ItemTypes.Normal )
				{
					continue;
				}
				//通常配置なら色もランダム化
				DeadLockInfo[ i ][ j ].element = (ItemElements)(UnityEngine.Random.Range( 1 , Enum.GetValues(typeof(ItemElements)).Length ));
			}
		}
	}

	//全消し処理
	private void AllClearHexBoard()
	{
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				if (HexBoard [i] [j] != null) 
				{
					//イージスの盾を無視して消します
					Hex hux = HexBoard [i] [j].GetComponent<Hex>();
					if( hux.Destroy (i, j, HexDestroyReason.DeadLock ) )
					{
						// A piece whose Destroy returns false stays in place. The refill then
						// works around it.
						HexBoard[i][j] = null;
					}
				}
			}
		}
	}

	//盤面に穴が無いかチェック
	private bool CheckBoardFill()
	{
		int aCount = 0;
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				if (HexBoard [i] [j] != null) 
				{
					aCount++;
				}
			}
		}
		// This is true only when every one of the Column × Line cells holds a piece.
		return ( aCount == this.Column * this.Line );
	}

	//隣判定
	public void CheckNeighbour()
	{
		//ステートがWaitになっていなかったら対象外
		if( stateMachine.GetState() != (int)States.Wait )
		{
			return;
		}

		//プレイヤのターン以外に処理されないよう対策
		//ブロックが爆発中に処理されないように対策
		//盤面に配置されていないブロックがないか判定
		if( !SimpleSingleton<PhaseManager>.GetInstance.IsPlayerTurn() || 
			this.IsSkip () || 
			!this.CheckBoardFill () )
		{
			return;
		}

		//デッドロック中なら解除する
		if (this.IsDeadLock) 
		{
			SimpleSingleton<PhaseManager>.GetInstance.EndDeadLock();
			this.IsDeadLock = false;
			return;
		}

		//盤面情報を一時格納モジュールに設定しているハズ
		if (this.CheckNeighbourHex (true)) 
		{
			//デッドロック状態の場合、選択を解除する
			this.CancelReleaseClickedZones ();
			//盤面情報を一時保存物にコピー
			this.GetHexInformation ();

			//自動判定無くなるまでループ実行
			int countLoop = 0;
			do 
			{
				this.ShuffleHexNormal();	//配置シャッフル
				
				//５回配置シャッフルしても自動判定でないなら
				//配置を弄る
				if ( ++countLoop > 5 ) 
				{
					countLoop = 0;
					this.RandomHexNormal();	//ランダム配置
				}
				
			} while ( this.CheckNeighbourHex ( false ) );

			//盤面を消して、一時保存物の情報から作り直させる
			this.AllClearHexBoard ();
		}

		//履歴に保存した盤面情報を元にUI更新されている
		if (this.IsDeadLock) {
			SimpleSingleton<PhaseManager>.GetInstance.StartDeadLock();
		}
	}

	//新規ブロック生成
	private GameObject GenerateNewItem (List<List<Board.HexInfo>> info , int column , int line)
	{
		GameObject prefabToSpawn = null;

		// Types that have no case here, such as IceShield, produce no piece, so the cell is left
		// empty.
		switch (info [column] [line].type) {
		case Board.ItemTypes.Normal:
			prefabToSpawn = GetPrefabFromList( GenericPrefabs );
			break;
		case Board.ItemTypes.BombLine:
			prefabToSpawn = this.BombLinePrefab;
			break;
		case Board.ItemTypes.BombColor:
			prefabToSpawn = this.BombColorPrefab;
			break;
		case Board.ItemTypes.BombBuddha:
			prefabToSpawn = this.BuddaPrefab;
			break;
		case Board.ItemTypes.BombApple:
			prefabToSpawn = this.ApplePrefab;
			break;
		case Board.ItemTypes.CharacterSkill:
			prefabToSpawn = this.CharacterSkillPiecePrefab;
			break;
		case Board.ItemTypes.Hanabi:
			prefabToSpawn = this.HanabiPrefab;
			break;
		}
		if (prefabToSpawn == null) 
		{
			return null;
		}
		var spawnedElement = Instantiate (prefabToSpawn) as GameObject;
		spawnedElement.transform.parent = this.transform;
		spawnedElement.transform.localScale = Vector3.one;

		switch (info [column] [line].type) {
		case Board.ItemTypes.Normal:
			spawnedElement.GetComponent<Hex>().ChangeElement ( info [column] [line].element );
			break;
		case Board.ItemTypes.BombApple:
			// Only a switchCount of 1 is copied, and it uses the alternate sprite.
			if( info [column] [line].switchCount == 1 )
			{	//100%の弱り状態の時はブロックの見た目を変える
				var setting = spawnedElement.GetComponent< BombApple >();
				setting.SwitchCount = info [column] [line].switchCount;
				setting.Sprite.spriteName = "ojama_a_02";
			}
			break;
		case Board.ItemTypes.CharacterSkill:
			var charaSkillSetting = spawnedElement.GetComponent< CharacterSkillPiece >();
			charaSkillSetting.ChangeElement( info[ column ][ line ].element );
			break;
		case Board.ItemTypes.Hanabi:
			var hanabiSetting = spawnedElement.GetComponent<Hanabi>();
			hanabiSetting.Element = info [column] [line].element;
			hanabiSetting.fromType = info [column] [line].fromType;
			hanabiSetting.hanabiType = info [column] [line].hanabiType;
			hanabiSetting.refreshVisual();
			//花火位置情報が設定されていたら花火のストック数調整
			if (this.InitialGenerate) 
			{
				this.HanabiCount++;
			}
			break;
		}
		return spawnedElement;
	}

	//通常配置爆弾生成
	public void GenerateNormalItem ( ItemElements element , int column , int line )
	{
		GameObject prefabToSpawn = GetPrefabFromList( GenericPrefabs );

		var spawnedElement = Instantiate (prefabToSpawn) as GameObject;
		Vector3 screenPos = this.get2DScreenPosFromCoord ( column , line );
		spawnedElement.transform.parent = this.transform;
		spawnedElement.transform.localPosition = screenPos;
		spawnedElement.transform.localScale = Vector3.one;
		spawnedElement.GetComponent<Hex>().ChangeElement ( element );
		this.SetCellValue( spawnedElement, column , line);
	}

	//Hexテーブルを元に、ガイド表示をするようにする関数。盤面が埋まったタイミングで始めて表示。移動やドラッグが開始されたら止める
	//ガイド表示の場所を変更したかったら入れ替えてください。
	private void HexGuideAnimPlay()
	{
		//ガイドが表示中なら通らない
		if (GuideSelected == true) 
		{
			return;
		}
		//ガイド表示にする場所を保存するテーブル
		List< int > GuideOnData = new List<int>();


		//各パターンから挑戦する箇所を判定
		switch (GuideTarget) 
		{
		case GuideDisplay.All:
			
			//３並びの指定以上で、且つ爆弾以外を全てガイドの対象として保存
			//爆弾を入れている理由：将来の技連鎖で利用されてまう為
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.Normal )
					{
						continue;
					}
					GuideOnData.Add( i );
				}
			}

			//キャラ技はノーマルチップも繋がり判定にしないといけないので別判定を入れる
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.CharacterSkill )
					{
						continue;
					}
					GuideOnData.Add( i );
				}
			}
			break;
		case GuideDisplay.Short:

			//３並びの指定以上で、且つ爆弾以外を全てガイドの対象として保存
			//爆弾を入れている理由：将来の技連鎖で利用されてまう為
			int shortMin = this.Column * this.Line;	//ハニーの最大値をあらかじめ入れておくことで初めのループを続行させている
			List< int > ShortOnData = new List<int>();
			ShortOnData.Clear();
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.Normal )
					{
						continue;
					}
					if( shortMin > ChainData[i].Count )
					{
						shortMin = ChainData[i].Count;
						ShortOnData.Clear();	//数の小さいのを指定して、指定数のListを全て削除する
						ShortOnData.Add( i );	//指定サーモより小さい塊が出たら続行させるため、今回の一番低い値のListをListに追加
					}else if( shortMin == ChainData[i].Count )
					{
						ShortOnData.Add( i );	//今回のループと同じ値のラベルを追加
					}
				}
			}
			
			//キャラ技はノーマルチップも繋がり判定にしないといけないので別判定を入れる
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.CharacterSkill )
					{
						continue;
					}
					
					if( shortMin > ChainData[i].Count )
					{
						shortMin = ChainData[i].Count;
						ShortOnData.Clear();	//数の小さいのを指定して、指定数のListを全て削除する
						ShortOnData.Add( i );	//指定サーモより小さい塊が出たら続行させるため、今回の一番低い値のListをListに追加
					}else if( shortMin == ChainData[i].Count )
					{
						ShortOnData.Add( i );	//今回のループと同じ値のラベルを追加
					}
				}
			}
			//一番小さいハニーを数で選択
			if( ShortOnData.Count > 0 )
				GuideOnData.Add( ShortOnData[ UnityEngine.Random.Range( 0 , ShortOnData.Count ) ] );
			break;
		case GuideDisplay.Long:

			//３並びの指定以上で、且つ爆弾以外を全てガイドの対象として保存
			//爆弾を入れている理由：将来の技連鎖で利用されてまう為
			int longMax = 2;
			List< int > LongOnData = new List<int>();
			LongOnData.Clear();
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.Normal )
					{
						continue;
					}

					if( longMax < ChainData[i].Count )
					{
						longMax = ChainData[i].Count;
						LongOnData.Clear();	//数の小さいのを指定して、指定数のListを全て削除する
						LongOnData.Add( i );	//指定サーモより小さい塊が出たら続行させるため、今回の一番低い値のListをListに追加
					}else if( longMax == ChainData[i].Count )
					{
						LongOnData.Add( i );	//今回のループと同じ値のラベルを追加
					}
				}
			}
			
			//キャラ技はノーマルチップも繋がり判定にしないといけないので別判定を入れる
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.CharacterSkill )
					{
						continue;
					}

					if( longMax < ChainData[i].Count )
					{
						longMax = ChainData[i].Count;
						LongOnData.Clear();	//数の小さいのを指定して、指定数のListを全て削除する
						LongOnData.Add( i );	//指定サーモより小さい塊が出たら続行させるため、今回の一番低い値のListをListに追加
					}else if( longMax == ChainData[i].Count )
					{
						LongOnData.Add( i );	//今回のループと同じ値のラベルを追加
					}
				}
			}
			if( LongOnData.Count > 0 )
				GuideOnData.Add( LongOnData[ UnityEngine.Random.Range( 0 , LongOnData.Count ) ] );
			break;
		case GuideDisplay.Rand:
			//３並びの指定以上で、且つ爆弾以外を全てガイドの対象として保存
			//爆弾を入れている理由：将来の技連鎖で利用されてまう為
			int RandList = 0;
			List< int > GuideOnDataList = new List<int>();
			GuideOnDataList.Clear();
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.Normal )
					{
						continue;
					}
					GuideOnDataList.Add( i );
				}
			}
			
			//キャラ技はノーマルチップも繋がり判定にしないといけないので別判定を入れる
			for( int i = 0 ; i < ChainData.Count ; i++ )
			{
				if( ChainData[i].Count > 2 )
				{
					if( ChainData[i][0].GetComponent<Hex>().Type != ItemTypes.CharacterSkill )
					{
						continue;
					}
					GuideOnDataList.Add( i );
				}
			}
			RandList = UnityEngine.Random.Range( 0 , GuideOnDataList.Count );
			if( GuideOnDataList.Count > 0 )
				GuideOnData.Add( GuideOnDataList[ RandList ] );
			break;
		}
			
		//ガイドがnullなら対象外
		if (GuideOnData.Count == 0) 
		{
			return;
		}

		//与えられたリストからガイド表示を開始
		for (int i = 0; i < GuideOnData.Count; i++) 
		{
			for( int j = 0 ; j < ChainData[ GuideOnData[ i ] ].Count ; j++ )
			{
				if( ChainData[ GuideOnData[ i ] ][ j ] != null )
				{
					Hex aHex = ChainData[ GuideOnData[ i ] ][ j ].GetComponent<Hex>();
					if( aHex.Type == ItemTypes.Normal || aHex.Type == ItemTypes.CharacterSkill )
					{
						aHex.SetGuideAnimPlay( true );
					}
				}
			}
		}
		//表示中はガイド表示のリロードをしない
		GuideSelected = true;
	}
	private void HexGuideAnimStop()
	{
		//指定テーブル分のガイドを削除する
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				if( HexBoard[i][j] != null )
				{
					Hex wHex = HexBoard[i][j].GetComponent<Hex>();
					if( wHex.Type == ItemTypes.Normal || wHex.Type == ItemTypes.CharacterSkill )
					{
						wHex.SetGuideAnimPlay( false );
					}
				}
			}
		}
	}

	//ガイド表示の自動化関数
	public void UpdateGuide()
	{
		//花火中に演出するので、この時だけチェック方法を変更。
		bool guideOff = false;
		// While fireworks are playing, the guide is forced off instead of being left as it was.
		if( stateMachine.GetState() == (int)States.WaitHanabi )
		{
			guideOff = true;
		}
		else if(stateMachine.GetState() != (int)States.Wait )
		{
			return;
		}
		
		//プレイヤのターン、他アイテム処理完了、ブロック生成を完了しているか（盤面に穴が残っていないか）
		if ( !SimpleSingleton<PhaseManager>.GetInstance.IsPlayerTurn() || 
		     this.IsSkip () )
		{
			guideOff = true;
		}
		
		if (guideOff) 
		{
			//演出中は表示リロードを掛けない
			HexGuideAnimStop ();
			GuidePassTime = 0;
			GuideSelected = false;
		}else {
			GuidePassTime += Time.deltaTime;
			
			// The hint appears after GuideOnTime seconds of idle play, and it stays up until
			// something resets GuideSelected.
			if (GuidePassTime >= GuideOnTime)
			{
				HexGuideAnimPlay();
			}
		}
	}

	//-----------------------------------------------------------------------
	//盤面配置者対応
	//
	//	色見本読み込み
	//	範囲内なら、指定座標設定
	//
	//-----------------------------------------------------------------------
	//初期配置

	//初期配置の作成
	private void InitialPlacementWork()
	{
		this.InitialInfo = new List<List<Board.HexInfo>>();
		StartCoroutine( this.LoadTextureAssetBundle() );
	}

	//初期マップ配置情報load処理
	private IEnumerator LoadTextureAssetBundle()
	{
		string ice_name = "ice_0009";
		string map_name = "map_0002";
		//クエスト情報から探す
		if( TELDAZAUser.SelectQuest != null && TELDAZAUser.SelectQuest.CurrentStage.Maps[ 1 ] != null )
		{
			ice_name = TELDAZAUser.SelectQuest.CurrentStage.Maps[ 0 ].Name;
			map_name = TELDAZAUser.SelectQuest.CurrentStage.Maps[ 1 ].Name;
		}
		
		if( ice_name != string.Empty )
		{
			this.IceTexture = AssetLoader.LoadAsset<Texture2D> ( "Maps_ice/" + ice_name , true );
		}
		this.MapTexture = AssetLoader.LoadAsset<Texture2D> ( "Maps_Normal/" + map_name , true );

		yield return null;
	}

	//盤面情報を読み込んでいるか
	public bool IsTextureLoaded()
	{
		return( this.MapTexture != null );
	}

	//盤面情報を作ったか
	public bool IsInitialSetting()
	{
		return InitialInfo.Count == this.Column * this.Line;
	}

	//指定画像情報から、アイス情報を反映
	public void SetInitialIceShield()
	{
		if( this.IceTexture == null )
		{
			return;
		}

		//指定の箇所に指定のアイスを作る
		for (int i = 0; i < this.IceTexture.width; i++) 
		{
			for (int j = 0; j < this.IceTexture.height; j++) 
			{
				// Texture x maps to column and y to line. GetPixel counts y from the bottom, so
				// the bottom pixel row is line 0.
				Color wColor = this.IceTexture.GetPixel( i , j );	//このHeightを反転させないと、画像方向からずらして解析される。
				// Keys match only on an exact colour. Image colours are stored as bytes, so the
				// table entries must equal byte/255 values exactly.
				if( PairHexData.ContainsKey( wColor ) )
				{
					if( PairHexData[ wColor ].type == ItemTypes.IceShield )	//アイス以外は対象外
					{
						this.ClickableZones[ i ][ j ].GetComponent<HexBackground>().IceShield = PairHexData[ wColor ].iceShield;
					}
				}
			}
		}
	}

	//指定画像場所から、1Mass分の座標位置を作る
	public void SetInitialPlaceInfo()
	{
		// The map is read one pixel per cell. IsInitialSetting only holds when the image is
		// exactly Column × Line pixels.
		for (int i = 0; i < this.MapTexture.width; i++) 
		{
			List< Board.HexInfo > infos = new List<Board.HexInfo>();
			for (int j = 0; j < this.MapTexture.height; j++) 
			{
				Color wColor = this.MapTexture.GetPixel( i , j );
				Board.HexInfo setInfo = new Board.HexInfo();
				// A colour missing from the table leaves a Normal piece with element None.
				if( PairHexData.ContainsKey( wColor ) )
				{
					//カラーテーブルに指定の色がある場合、データ化
					setInfo.type		= PairHexData[ wColor ].type;
					if( setInfo.type == ItemTypes.Hanabi )
					{
						//花火の場合は色をランダム付与させている
						setInfo.element = (ItemElements)( UnityEngine.Random.Range( 1 , System.Enum.GetValues(typeof(ItemElements)).Length ) );
						setInfo.fromType = PairHexData[ wColor ].fromType;
						setInfo.hanabiType = PairHexData[ wColor ].hanabiType;
					}else
					{
						//花火以外は登録色を基準に登録
						setInfo.element = PairHexData[ wColor ].element;
					}

					//カラー情報として保存された情報が一列あって、Noneを示していたら落とす。= 爆弾だけは設定しているはずのでNoneでOK
					if( setInfo.element == ItemElements.None )
					{
						switch( setInfo.type )
						{
						case ItemTypes.Normal:
						case ItemTypes.CharacterSkill:
							setInfo.element = (ItemElements)( UnityEngine.Random.Range( 1 , System.Enum.GetValues(typeof(ItemElements)).Length ) );
							break;
						}
					}
				}
				infos.Add( setInfo );
			}
			this.InitialInfo.Add( infos );
		}
	}

	//花火盤面変更通知イベント
	private void HexHanabiAnim( bool play )
	{
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				if( HexBoard[i][j] != null )
				{
					Hex aHex = HexBoard[i][j].GetComponent<Hex>();
					if( aHex.Type != ItemTypes.Hanabi )
					{
						aHex.SetHanabiAnimPlay( play );
					}
				}
			}
		}
	}

	public void InitHanabiExplosion ()
	{
		SimpleSingleton<FeverController>.GetInstance.StopFeverEffect ();
		this.HexHanabiAnim( true );
		
		this.explosionPhase = ExplosionPhase.FirstWait;
		this.explosionTimer = 1.5f;//引数の設定秒数だけ爆弾爆発演出する為の待機だと思われ
	}

	private int CheckHexBoardHanabi()
	{
		int counter = 0;
		for (int i = 0; i < HexBoard.Count; i++) 
		{
			for (int j = 0; j < HexBoard[i].Count; j++) 
			{
				GameObject pObj = HexBoard[i][j];
				if (pObj != null && pObj.GetComponent<Hex>().Type == ItemTypes.Hanabi )
				{
					counter++;
				}
			}
		}
		return counter;
	}
	
	enum ExplosionPhase
	{
		None = 0,
		FirstWait,
		Destroy,
		EndWait,
	}
	//花火演出に必要なVariables
	private ExplosionPhase explosionPhase;
	private float          explosionTimer;
	
	/// <summary>
	/// のこっているハニーと、演出中のハニーが０であるか
	/// 花火削除モジュールを起動する
	/// </summary>
	public void UpdateHanabiExplosion()
	{
		//移動と削除のハニーが０でなかったら、パス
		if (this.Moves.Count > 0 || this.Destroys.Count > 0) 
		{
			return;
		}

		//花火演出中のハニー等が削除モジュールに残っているかパス
		if (HanabiTamaCount.Count > 0 || this.BombExplosionCount > 0) 
		{
			return;
		}
		
		switch (this.explosionPhase) 
		{
		case ExplosionPhase.FirstWait:
			this.explosionTimer -= Time.deltaTime;
			if( this.explosionTimer <= 0 )
			{
				// After a 1.5 s pause, every firework still on the board is counted. With none
				// left, the sequence ends immediately.
				this.explosionTimer = 0;
				//今ある盤面の花火の配置数を取得
				this.HanabiCount = this.CheckHexBoardHanabi();
				//取得した数に何かある場合は、花火削除のフェーズ
				if( this.HanabiCount > 0 )
				{
					this.explosionPhase = ExplosionPhase.Destroy;
				}else
				{	//花火が無かった場合は盤面爆発なし判定なので、次のフェーズ
					this.IsDirty = true;	//盤面更新フラグ
					this.stateMachine.SetState( ( int )States.Wait , false );
				}
			}
			break;
		case ExplosionPhase.Destroy:
			if( this.HanabiCount > 0 )
			{
				int aOffset = 0;
				for (int i = 0; i < HexBoard.Count; i++) 
				{
					for (int j = 0; j < HexBoard[i].Count; j++) 
					{
						if( HexBoard[i][j] != null )
						{
							Hex aHex = HexBoard[i][j].GetComponent<Hex>();
							if( aHex.Type == ItemTypes.Hanabi ) 
							{
								//オプション：特殊エフェクトを爆発の終了とする
								aHex.isSkillExecuted = true;
								AddToDestroyList( i,j, aOffset * this.ValidatedElementDestructionDelay , HexDestroyReason.EndExplosion );
								aOffset ++;
							}
						}
					}
				}
				this.HanabiCount = 0;
			}
			//花火の削除モジュールに登録
			this.Destroys.AddRange( this.NewDestroys );
			//演出を終了する為のフェーズにする
			this.explosionPhase = ExplosionPhase.EndWait;
			this.explosionTimer = 1.5f;
			break;
		case ExplosionPhase.EndWait:
			// The sequence ends 1.5 s after the final fireworks are queued, and only once the
			// earlier checks are all clear.
			if( this.HanabiCount == 0 )
			{
				this.explosionTimer -= Time.deltaTime;
				if( this.explosionTimer <= 0 )
				{
					this.IsDirty = true;	//盤面更新フラグ
					this.stateMachine.SetState( ( int )States.Wait , false );
				}
			}
			break;
		}
	}

	/// <summary>
	/// フレバー効果終了処理
	/// </summary>
	public void ExitHanabiExplosion ()
	{
		SimpleSingleton<FeverController>.GetInstance.EndChainBombMode ();
		this.HexHanabiAnim( false );

		ScoreManager.NowHanabicombo = 0;
	}

	/// <summary>
	/// 花火ノハニーを生成する
	/// </summary>
	/// <returns>生成したgameObject参照</returns>
	public GameObject GenerateHanabiTama()
	{
		var spawnedElement = Instantiate( this.HanabiTamaPrefab ) as GameObject;
		spawnedElement.transform.parent = this.transform;
		spawnedElement.transform.localScale = Vector3.one;
		return spawnedElement;
	}

	/// <summary>
	/// マウスやタッチを走査する関数を強制的に有効にするパスです。
	/// </summary>
	public void ForceReadyForSelection()
	{
		for (int i = 0; i < this.Column; i++) 
		{
			for (int j = 0; j < this.Line; j++) 
			{
				if( HexBoard[i][j] != null )
				{
					Hex hux = HexBoard[i][j].GetComponent<Hex>();
					// Fireworks are left out of this, so they keep whatever selection state they
					// already had.
					if( hux.Type != ItemTypes.Hanabi && !hux.IsReadyForSelection )
					{
						hux.IsReadyForSelection = true;
					}
				}
			}
		}
	}

	//各パラーメータの移動、削除等の情報を保存するトレイ
	private class MoveSettings
	{	//指定値
		public int fromColumn;
		public int fromLine;
		public int targetColumn;
		public int targetLine;
		//制御値
		public float currentTimer;	//タイマー情報
		public bool toDelete;
	}
	private class DestroySettings
	{
		public float timeToLive;
		public int targetColumn;
		public HexDestroyReason destroyReason;
		public GameObject target;
		public bool toDelete;

	}
	private class PopHanabiSetting
	{
		public int column;
		public int line;
		public ItemElements element;
		public Hex.FromType fromType;
		public Hanabi.ItemHanabi hanabiType;
	}
	//
	private class PopCharacterSkillPieceSetting
	{
		public int column;
		public int line;
		public ItemElements element;
	}

	//デッドロック用道に必要なVariables
	public class HexInfo							//配置に使用する色情報
	{
		public ItemTypes    type;
		public ItemElements element;
		public Hex.FromType fromType;
		public Hanabi.ItemHanabi hanabiType;
		public int          switchCount;
		public int          iceShield;
		public HexInfo()
		{
			this.Clear();
		}
		/// <summary>
		/// switchCount is the BombApple damage state. iceShield is the number of ice layers, from 1
		/// to 3 in PairHexData.
		/// </summary>
		public HexInfo( ItemTypes in_type , ItemElements in_element , Hex.FromType in_fromType , Hanabi.ItemHanabi in_hanabiType , int in_switchCount , int in_iceShield )
		{
			this.type       = in_type;
			this.element    = in_element;
			this.fromType   = in_fromType;
			this.hanabiType = in_hanabiType;
			this.switchCount= in_switchCount;
			this.iceShield  = in_iceShield;
		}
		
		//初期化
		public void Clear()
		{
			type      = ItemTypes.Normal;
			element   = ItemElements.None;
			fromType  = Hex.FromType.None;
			hanabiType= Hanabi.ItemHanabi.None;
			switchCount = 0;
			iceShield = 0;
		}
	}
	
	//ガイド表示方法
	public enum GuideDisplay
	{
		All = 0,//全部表示
		Short,	//最短距離表示
		Long,	//最長距離表示
		Rand	//ランダム表示
	}

	public class HanabiInfo					//花火手配用の、チューブ情報
	{
		public GameObject obj;
		public int        column;
		public int        line;
		public HanabiInfo( GameObject in_obj , int in_column , int in_line )
		{
			this.obj    = in_obj;
			this.column = in_column;
			this.line   = in_line;
		}
	}
}
