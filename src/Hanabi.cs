/*
 * Implements a board piece whose removal can be delayed so an explosion can play. Destroy records
 * the target cell and reason and sets a state; Update then plays scale and color tweens, counts
 * down a timer, and finally calls the base removal. While an explosion is pending, the board's
 * HanabiExplosionCount is one higher. When the piece's skill runs, executeSkill dispatches to one
 * of five destruction patterns chosen by hanabiType, passing fromType and a fixed delay. A region
 * of private methods builds further destruction patterns over HexBoard and hands each hit list to
 * ScoreManager.SimulateValidation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hanabi : Hex
{
	// 爆発
	public enum ItemHanabi
	{
		/// <summary>
		/// This is the value Awake sets. executeSkill has no case for it, so a None piece runs no
		/// pattern but still records an explosion.
		/// </summary>
		None,
		/// <summary>
		/// Line through Random each map to one destroy class in executeSkill and to sprite suffixes
		/// a to e in GetBombSpriteNameFromType.
		/// </summary>
		Line,
		Split,
		Move,
		Donut,
		Random
	}
	
	/// <summary>
	/// These are the steps of the delayed removal driven by Update. Start plays the tweens and sets
	/// the timer, Wait counts it down, and Explosion performs the base removal and returns the
	/// state to None.
	/// </summary>
	private enum ExplosionState
	{
		None    = 0,
		Start   = 1,
		Wait    = 2,
		Explosion = 3,
	}
	/// <summary>
	/// This delay is handed to every pattern's executeSkill call.
	/// </summary>
	public const float timeBeforeDestroy = 0.1f;

	/// <summary>
	/// Update enables and plays both tweens forward when an explosion starts, so both must be
	/// assigned before a delayed Destroy.
	/// </summary>
	public TweenScale ExplosionTweenScale;
	public TweenColor ExplosionTweenColor;
	ExplosionState hanabiState;
	/// <summary>
	/// Holds the seconds left in Wait; it is set to 1.0 or 0.5 on Start.
	/// </summary>
	float hanabiTimer;
	/// <summary>
	/// Destroy captures the cell and reason here so the base removal in Update uses them even
	/// several frames later.
	/// </summary>
	int hanabiColumn;
	int hanabiLine;
	Board.HexDestroyReason hanabiDestroyReason;
	
	/// <summary>
	/// Reports that the piece cannot be selected, whatever its state.
	/// </summary>
	public override bool CanBeSelected
	{
		get { return false; }
	}

	/// <summary>
	/// Sets the piece type and starts the piece with no explosion pattern.
	/// </summary>
	protected override void Awake()
	{
		Type = Board.ItemTypes.Hanabi;
		hanabiType = ItemHanabi.None;
	}

	/// <summary>
	/// Returns an empty string for ItemHanabi.None or for an element with no case. Otherwise the
	/// result is the element's base name from GetBombSpriteName, plus an underscore and a letter a
	/// to e by pattern; for example, Tami with Split gives bomb4_b.
	/// </summary>
	public static string GetBombSpriteNameFromType(Board.ItemElements Element, Hanabi.ItemHanabi type )
	{
		string name = string.Empty;
		switch( Element )
		{
		case Board.ItemElements.Tami:	if( type == ItemHanabi.Line)	name = "bomb4_a";
										else if( type == ItemHanabi.Split)	name = "bomb4_b";
										else if( type == ItemHanabi.Move)	name = "bomb4_c";
										else if( type == ItemHanabi.Donut)	name = "bomb4_d";
										else if( type == ItemHanabi.Random)	name = "bomb4_e";
										break;
		case Board.ItemElements.Machi:	if( type == ItemHanabi.Line)	name = "bomb5_a";
										else if( type == ItemHanabi.Split)	name = "bomb5_b";
										else if( type == ItemHanabi.Move)	name = "bomb5_c";
										else if( type == ItemHanabi.Donut)	name = "bomb5_d";
										else if( type == ItemHanabi.Random)	name = "bomb5_e";
										break;
		case Board.ItemElements.Yaya:	if( type == ItemHanabi.Line)	name = "bomb3_a";
										else if( type == ItemHanabi.Split)	name = "bomb3_b";
										else if( type == ItemHanabi.Move)	name = "bomb3_c";
										else if( type == ItemHanabi.Donut)	name = "bomb3_d";
										else if( type == ItemHanabi.Random)	name = "bomb3_e";
										break;
		case Board.ItemElements.Hana:	if( type == ItemHanabi.Line)	name = "bomb2_a";
										else if( type == ItemHanabi.Split)	name = "bomb2_b";
										else if( type == ItemHanabi.Move)	name = "bomb2_c";
										else if( type == ItemHanabi.Donut)	name = "bomb2_d";
										else if( type == ItemHanabi.Random)	name = "bomb2_e";
										break;
		case Board.ItemElements.Naru:	if( type == ItemHanabi.Line)	name = "bomb1_a";
										else if( type == ItemHanabi.Split)	name = "bomb1_b";
										else if( type == ItemHanabi.Move)	name = "bomb1_c";
										else if( type == ItemHanabi.Donut)	name = "bomb1_d";
										else if( type == ItemHanabi.Random)	name = "bomb1_e";
										break;
		}
		
		return name;
	}

	/// <summary>
	/// Returns the per-element base sprite name without a pattern suffix, or an empty string for
	/// unlisted elements.
	/// </summary>
	public static string GetBombSpriteName(Board.ItemElements Element)
	{
		string name = string.Empty;
		switch( Element )
		{
		case Board.ItemElements.Tami:	name = "bomb4"; break;
		case Board.ItemElements.Machi:	name = "bomb5"; break;
		case Board.ItemElements.Yaya:	name = "bomb3"; break;
		case Board.ItemElements.Hana:	name = "bomb2"; break;
		case Board.ItemElements.Naru:	name = "bomb1"; break;
		}
		return name;
    }

    /// <summary>
    /// Only Line and Move sprites are rotated, to match fromType. Left-top or right-bottom turns
    /// the sprite 60 degrees about the forward axis, and right-top or left-bottom turns it -60. Top
    /// and bottom leave the current rotation as it is.
    /// </summary>
    public override void refreshVisual()
    {
		Sprite.spriteName = GetBombSpriteNameFromType( Element, hanabiType );
		if(hanabiType == ItemHanabi.Line ||
		   hanabiType == ItemHanabi.Move )
		{
			switch(fromType)
			{
			case FromType.fromTop:	
			case FromType.fromBottom:
				break;
				
			case FromType.fromLeftTop:	
			case FromType.fromRightBottom:
				Sprite.transform.localRotation = Quaternion.AngleAxis(60.0f,Vector3.forward);
				break;
				
			case FromType.fromRightTop:	
			case FromType.fromLeftBottom:
				Sprite.transform.localRotation = Quaternion.AngleAxis(-60.0f,Vector3.forward);
				break;
			}
		}
    }
	
	/// <summary>
	/// Each pattern class gets this piece's cell, fromType and timeBeforeDestroy. The explosion is
	/// recorded in PlayInformation after the switch for every hanabiType, None included.
	/// </summary>
	protected override void executeSkill( int currentColumn, int currentLine )
    {
        switch( hanabiType )
        {
            case ItemHanabi.Line:   LineDestroy.executeSkill(   currentColumn, currentLine, fromType, timeBeforeDestroy );break;
            case ItemHanabi.Split:  SplitDestroy.executeSkill(  currentColumn, currentLine, fromType, timeBeforeDestroy );break;
            case ItemHanabi.Move:   InsularDestroy.executeSkill(currentColumn, currentLine, fromType, timeBeforeDestroy );break;
            case ItemHanabi.Donut:  TorusDestroy.executeSkill(  currentColumn, currentLine, fromType, timeBeforeDestroy );break;
            case ItemHanabi.Random: RandomDestroy.executeSkill( currentColumn, currentLine, fromType, timeBeforeDestroy );break;
        }
		PlayInformation.AddHanabiExplosion();
    }
	
	/// <summary>
	/// Chooses between immediate and delayed removal and always returns true. ValidationByPlayer
	/// delays only while the board's IsFirstBombDestroy is set, and SpecialItemEffect always
	/// delays. EndExplosion is rewritten to ValidationByPlayer and removed at once. Any other
	/// reason is removed at once with the reason unchanged.
	/// </summary>
	public override bool Destroy( int currentColumn, int currentLine, Board.HexDestroyReason destroyReason )
	{
		bool mustExplode = false;
		switch( destroyReason )
		{
		case Board.HexDestroyReason.ValidationByPlayer:
			if(SimpleSingleton<Board>.GetInstance.IsFirstBombDestroy)
			{
				mustExplode = true;
			}
			break;
			
		case Board.HexDestroyReason.SpecialItemEffect:
			mustExplode = true;
			break;
			
		case Board.HexDestroyReason.EndExplosion:
			destroyReason = Board.HexDestroyReason.ValidationByPlayer;
			break;
		}
		
		if(mustExplode)
		{
			// The board count rises only from the idle state. The single decrement in Update's
			// Explosion case balances it, so the count equals the number of pieces with a pending
			// explosion.
			if(hanabiState == ExplosionState.None)
				SimpleSingleton<Board>.GetInstance.HanabiExplosionCount ++;
			// A later trigger overwrites the saved cell and reason, so the removal uses the last
			// ones given.
			hanabiColumn = currentColumn;
			hanabiLine = currentLine;
			hanabiDestroyReason = destroyReason;
			hanabiState = ExplosionState.Start;
		}
		else
		{
			base.Destroy( currentColumn, currentLine, destroyReason );
		}
		return true;
	}
	
	/// <summary>
	/// Drives the delayed explosion that Destroy starts. A new Destroy during Wait restarts at
	/// Start without incrementing the counter again.
	/// </summary>
	void Update()
	{
		switch(hanabiState)
		{
		// This runs once per trigger, in the first Update after Destroy sets Start.
		case ExplosionState.Start:
			StopHexFrameTweenScale();
			ExplosionTweenScale.enabled = true;
			ExplosionTweenScale.PlayForward();
			ExplosionTweenColor.enabled = true;
			ExplosionTweenColor.PlayForward();
			hanabiState = ExplosionState.Wait;
			// IsFirstBombDestroy is read here rather than in Destroy: when it is set the wait is
			// 1.0 seconds, otherwise 0.5. At 60 frames per second, 0.5 seconds is about 30 Wait
			// frames.
			hanabiTimer = SimpleSingleton<Board>.GetInstance.IsFirstBombDestroy ? 1.0f : 0.5f;
			break;
			
		case ExplosionState.Wait:
			hanabiTimer -= Time.deltaTime;
			// Any overshoot below zero is dropped. The removal itself happens on the following
			// frame, in the Explosion case.
			if(hanabiTimer <= 0)
				hanabiState = ExplosionState.Explosion;
			break;
			
		case ExplosionState.Explosion:
			// Removes the piece using the values Destroy saved. The state then returns to None, so
			// a later trigger starts a fresh cycle and raises the count again.
			base.Destroy( hanabiColumn, hanabiLine, hanabiDestroyReason );
			hanabiState = ExplosionState.None;
			SimpleSingleton<Board>.GetInstance.HanabiExplosionCount --;
			break;
		}
	}



    #region SpecialItemsSkills

    /// <summary>
    /// Collects every other occupied cell whose Hex element equals this piece's, each with a 0.2
    /// delay, then adds this piece's own cell and scores the whole list. The comparison against
    /// gameObject keeps this piece out of the scan, so it is added only once, at the end.
    /// </summary>
    private void BombColorSkill( int currentColumn, int currentLine )
    {
        List<Hex> lHexList = new List<Hex>();

        for (int i = 0; i < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++i)
        {
            for (int j = 0; j < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count; ++j)
            {
                if (SimpleSingleton<Board>.GetInstance.HexBoard[i][j] != null && SimpleSingleton<Board>.GetInstance.HexBoard[i][j] != gameObject)
                {
                    if (SimpleSingleton<Board>.GetInstance.HexBoard[i][j].GetComponent<Hex>().Element == Element)
                    {
                        Skill.PointDestroy( lHexList, i, j, 0.2f );
                    }
                }
            }
        }

        Skill.PointDestroy( lHexList, currentColumn, currentLine, 0.2f );

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }

    private void BombSpammerSkill(int currentColumn, int currentLine)
    {
        List<Hex> lHexList = new List<Hex>();

        float lTimeBeforeDestroy = 0.0f;
        if (currentColumn % 2 != 0)
        {
            Skill.PointDestroy( lHexList, currentColumn - 1, currentLine + 1, lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn    , currentLine + 1, lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn + 1, currentLine + 1, lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn - 1, currentLine    , lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn + 1, currentLine    , lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn    , currentLine - 1, lTimeBeforeDestroy );
        }
        else
        {
            Skill.PointDestroy( lHexList, currentColumn - 1, currentLine    , lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn    , currentLine + 1, lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn + 1, currentLine    , lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn - 1, currentLine - 1, lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn + 1, currentLine - 1, lTimeBeforeDestroy );
            Skill.PointDestroy( lHexList, currentColumn    , currentLine - 1, lTimeBeforeDestroy );
        }

        List<Hex> lHexList2 = new List<Hex>();
        List<Vector3> originalPosTargets = new List<Vector3>();
        lHexList2.AddRange(lHexList);
        lHexList2.ForEach(x => originalPosTargets.Add(x.transform.localPosition));

        // The centre cell is added last, with a 1.2 second delay against the neighbours' zero.
        Skill.PointDestroy( lHexList, currentColumn, currentLine, 1.2f );

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }


    private void LinearBombSkill(int currentColumn, int currentLine)
    {
        float timePerHex = 0.05f;

        float lDelay = 0.0f;

        List<Hex> lHexList = new List<Hex>();

        int upperSlant = currentLine;
        int lowerSlant = currentLine;

        for (int i = currentColumn - 1; i >= 0; --i)
        {
            if (i != currentColumn)
            {
                if (i % 2 == 0)
                {
                    upperSlant++;
                }
                if (i % 2 != 0)
                {

                    lowerSlant--;
                }
            }
            if (upperSlant >= 0 && upperSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, upperSlant,
                                     (Mathf.Abs(currentLine - upperSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(currentLine - lowerSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
            }
            if (lowerSlant >= 0 && lowerSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, lowerSlant, 
                                    (Mathf.Abs(currentLine - lowerSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(currentLine - lowerSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
            }
        }

        // Resets both slants so the right-hand walk starts from the centre line again.
        upperSlant = currentLine;
        lowerSlant = currentLine;

        for (int i = currentColumn + 1; i < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++i)
        {
            if (i != currentColumn)
            {
                if (i % 2 == 0)
                {
                    upperSlant++;
                }
                if (i % 2 != 0)
                {
                    lowerSlant--;
                }
            }
            if (upperSlant >= 0 && upperSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, upperSlant, 
                                    (Mathf.Abs(currentLine - upperSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(currentLine - lowerSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
            }
            if (lowerSlant >= 0 && lowerSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, lowerSlant,
                                     (Mathf.Abs(currentLine - lowerSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(currentLine - lowerSlant) + Mathf.Abs(currentColumn - i)) * timePerHex );
            }
        }

        // The centre cell goes into the list last, with zero delay.
        Skill.PointDestroy( lHexList, currentColumn, currentLine, 0.0f );

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }

    private void SlantingDestroySkill()
    {
        int lInitLine   = 3;
        int lInitColumn = 3;

        int currentLine = lInitLine;
        int currentColumn = lInitColumn;

        float timePerHex = 0.05f;

        float lDelay = 0.0f;

        List<Hex> lHexList = new List<Hex>();

        int upperSlant = currentLine;
        int lowerSlant = currentLine - 1;

        for (int i = currentColumn - 1; i >= 0; --i)
        {
            if (i != currentColumn)
            {
                if (i % 2 == 0)
                {
                    upperSlant++;
                }
                if (i % 2 != 0)
                {
                    lowerSlant--;
                }
            }
            if (upperSlant >= 0 && upperSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, upperSlant,
                                     (Mathf.Abs(lInitLine - upperSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(lInitLine - lowerSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
            }
            if (lowerSlant >= 0 && lowerSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, lowerSlant, 
                                     (Mathf.Abs(lInitLine - lowerSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(lInitLine - lowerSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
            }
        }

        upperSlant = currentLine;
        lowerSlant = currentLine - 1;

        for (int i = currentColumn + 1; i < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++i)
        {
            if (i != currentColumn)
            {
                if (i % 2 == 0)
                {
                    upperSlant++;
                }
                if (i % 2 != 0)
                {
                    lowerSlant--;
                }
            }
            if (upperSlant >= 0 && upperSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, upperSlant,
                                     (Mathf.Abs(lInitLine - upperSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(lInitLine - lowerSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
            }
            if (lowerSlant >= 0 && lowerSlant < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count)
            {
                Skill.PointDestroy( lHexList, i, lowerSlant,
                                     (Mathf.Abs(lInitLine - lowerSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
                lDelay = Mathf.Max( lDelay, (Mathf.Abs(lInitLine - lowerSlant) + Mathf.Abs(lInitColumn - i)) * timePerHex );
            }
        }

        for (int i = 0; i < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++i)
        {
            for (int j = 0; j < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count; ++j)
            {
                if (SimpleSingleton<Board>.GetInstance.HexBoard[i][j] != null )
                {
                    if (i == lInitColumn)
                    {
                        Skill.PointDestroy( lHexList, i, j );
                    }
                }
            }
        }

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }

    /// <summary>
    /// Makes 20 independent draws. Random.Range with int bounds excludes its maximum, so columns
    /// fall in 0..Column-1 and lines in 0..Line-1, and HexBoard must be at least that large. Empty
    /// cells and this piece's own cell are skipped. A cell can also be drawn twice, so fewer than
    /// 20 distinct cells may be hit.
    /// </summary>
    private void RandomDestroySkill()
    {
        int lHexNumber = 20;

        List<Hex> lHexList = new List<Hex>();

        int[] columnArray = new int[lHexNumber];
        int[] lineArray   = new int[lHexNumber];

        for (int i = 0; i < lHexNumber; ++i)
        {
            columnArray[i] = Random.Range(0, SimpleSingleton<Board>.GetInstance.Column);
            lineArray[i] = Random.Range(0, SimpleSingleton<Board>.GetInstance.Line);
            if (SimpleSingleton<Board>.GetInstance.HexBoard[columnArray[i]][lineArray[i]] != null &&
                SimpleSingleton<Board>.GetInstance.HexBoard[columnArray[i]][lineArray[i]] != gameObject)
            {
                Skill.PointDestroy( lHexList, columnArray[i], lineArray[i], 0.2f );
            }
        }
        

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }

    private void Line3DestroySkill()
    {
        List<Hex> lHexList = new List<Hex>();

        for (int i = 0; i < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++i)
        {
            for (int j = 0; j < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count; ++j)
            {
                if (SimpleSingleton<Board>.GetInstance.HexBoard[i][j] != null)
                {
                    if (j == 1 || j == 2 || j == 3 || j == 4)
                    {
                        Skill.PointDestroy( lHexList, i, j );
                    }
                }
            }
        }
        
        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }

    /// <summary>
    /// Takes every occupied cell in columns 2, 3 and 4.
    /// </summary>
    private void Column3DestroySkill()
    {

        List<Hex> lHexList = new List<Hex>();

        for (int i = 0; i < SimpleSingleton<Board>.GetInstance.HexBoard.Count; ++i)
        {
            for (int j = 0; j < SimpleSingleton<Board>.GetInstance.HexBoard[i].Count; ++j)
            {
                if (SimpleSingleton<Board>.GetInstance.HexBoard[i][j] != null)
                {
                    if (i == 2 || i == 3 || i == 4)
                    {
                        Skill.PointDestroy( lHexList, i, j );
                    }
                }
            }
        }

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }

    private void CenterDestroySkill()
    {
        List<Hex> lHexList = new List<Hex>();

        Skill.PointDestroy( lHexList, 0, 3 );
        Skill.PointDestroy( lHexList, 1, 2 );
        Skill.PointDestroy( lHexList, 1, 3 );
        Skill.PointDestroy( lHexList, 2, 2 );
        Skill.PointDestroy( lHexList, 2, 3 );
        Skill.PointDestroy( lHexList, 2, 4 );
        Skill.PointDestroy( lHexList, 3, 1 );
        Skill.PointDestroy( lHexList, 3, 2 );
        Skill.PointDestroy( lHexList, 3, 3 );
        Skill.PointDestroy( lHexList, 3, 4 );
        Skill.PointDestroy( lHexList, 4, 2 );
        Skill.PointDestroy( lHexList, 4, 3 );
        Skill.PointDestroy( lHexList, 4, 4 );
        Skill.PointDestroy( lHexList, 5, 2 );
        Skill.PointDestroy( lHexList, 5, 3 );
        Skill.PointDestroy( lHexList, 6, 3 );

        SimpleSingleton<ScoreManager>.GetInstance.SimulateValidation( lHexList );
    }
    #endregion
}
