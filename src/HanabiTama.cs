/*
 * Moves a firework shell from a start position to a target, then bursts it by enlarging the sprite
 * and stepping through a timed sprite sequence before destroying its GameObject. Setup must run
 * first, and Update then advances through three phases: travel, a one-frame switch to the burst
 * scale, and the animation. A shared counter gives each shell a ticket so that only the shell
 * numbered 0 plays the sounds.
 */
using UnityEngine;

public class HanabiTama : MonoBehaviour {
	public class AnimData {
		public string name;
		public float frame;
		public AnimData( string in_name, float in_frame ) {
			name = in_name;
			frame = in_frame;
		}
	}

	public GameObject tamaPrefab;
	public UISprite tamaSprite;

	/// <summary>
	/// Each entry pairs a sprite name with its display time in seconds. Phase 1 advances past entry
	/// 0, so playback starts at entry 1.
	/// </summary>
	AnimData[] animData = {
		new AnimData( "hanabi_0000", 1.0f ),
		new AnimData( "hanabi_0001", 1.0f/15.0f ),
		new AnimData( "hanabi_0002", 1.0f/15.0f ),
		new AnimData( "hanabi_0003", 1.0f/15.0f ),
		new AnimData( "hanabi_0004", 1.0f/15.0f ),
		new AnimData( "hanabi_0005", 1.0f/15.0f ),
		new AnimData( "hanabi_0006", 1.0f/15.0f ),
		new AnimData( "hanabi_0007", 1.0f/15.0f ),
		new AnimData( "hanabi_0008", 1.0f/15.0f ),
		new AnimData( "hanabi_0009", 1.0f/15.0f ),
		new AnimData( "hanabi_0010", 1.0f/15.0f ),
	};

	private Vector3 startPos = new Vector3( 0.0f, 0.0f, 0.0f );
	private Vector3 targetPos = new Vector3( 0.0f, 0.0f, 0.0f );
	private float moveTime = 0.0f;

	private float frame = 0.0f;
	private bool large = false;
	private Hanabi.ItemHanabi type = Hanabi.ItemHanabi.Line;
	private int phase = 0;
	private float animTime = 0.0f;
	private int animIndex = 0;

	// 破裂音は1回だけしか鳴らさないために玉の数を数える
	private int tamaIndex;

	// Use this for initialization.
	public void Setup( Vector3 in_startPos, Vector3 in_targetPos, float in_moveTime, bool in_large, Hanabi.ItemHanabi in_type ) {
		startPos = in_startPos;
		targetPos = in_targetPos;
		// Travel uses half the requested time; for example, 2.0 gives 1.0 second of flight.
		moveTime = in_moveTime * 0.5f;
		large = in_large;
		type = in_type;
		transform.localPosition = startPos;
		tamaSprite.transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
		// This is a post-increment, so the first shell set up while the counter is zero gets index
		// 0.
		this.tamaIndex = HanabiTamaCount.Count++;
		if( this.tamaIndex == 0 ) {
			SoundMaster.PlaySound( "SE/SE10" );
		}
	}

	void OnDestroy()
	{
		HanabiTamaCount.Count--;
		if( HanabiTamaCount.Count < 0 ) {
			SoundMaster.PlaySound( "SE/SE10" );
		}
	}

	// Update is called once per frame.
	void Update () {
		frame += Time.deltaTime;

		switch( phase ) {
		case 0:
			if( frame >= this.moveTime ) {
				// Clamping makes the lerp factor exactly 1, so the shell lands on the target.
				frame = this.moveTime;
				phase++;
			}
			transform.localPosition = Vector3.Lerp( this.startPos, this.targetPos, frame/this.moveTime );
			break;

		case 1:
			tamaSprite.enabled = false;
			if( this.large ) {
				tamaSprite.transform.localScale = new Vector3( 3.0f, 3.0f, 1.0f );
			} else {
				tamaSprite.transform.localScale = new Vector3( 1.2f, 1.2f, 1.0f );
			}
	
			++animIndex;
			if( this.tamaIndex == 0 ) {
				string[] s = {
					"",
					"",
					"SE/SE12",
					"SE/SE13",
					"SE/SE14",
					"SE/SE15"
				};
				// The array is indexed by the enum's numeric value, so its order must follow the
				// ItemHanabi declaration.
				SoundMaster.PlaySound( s[(int)type] );
			}
			frame = 0.0f;
			phase++;
			break;

		case 2:
			// Frame is reset rather than reduced, so leftover time is dropped and each entry lasts
			// at least its listed time.
			if( frame > animData[animIndex].frame ) {
				frame = 0.0f;
				if( (++animIndex)>= animData.Length ) {
					// Returning here stops the name lookup from reading past the array's end.
					Destroy( gameObject );
					return;
				}
			}
			tamaSprite.spriteName = animData[animIndex].name;

			tamaSprite.enabled = true;
			break;
		}
	}
}
