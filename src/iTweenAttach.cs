/*
 * Drives one position or rotation axis of this object with a looping iTween value tween. Start
 * builds the tween once from the inspector fields. iTween then calls applyValue by name with each
 * new value. That value replaces the chosen axis, and the other two axes keep their current
 * values.
 */
using UnityEngine;

public class iTweenAttach : MonoBehaviour {
	public enum TargetType
	{
		PositionX,
		PositionY,
		PositionZ,
		RotationX,
		RotationY,
		RotationZ,
		LocalRattationX,
		LocalRattationY,
		LocalRattationZ
	}
			
	public TargetType targetType = TargetType.RotationX;
			
	public float from;
	public float to;
	
	public float duration = 1.0f;
			
	public float randomRange = 0.0f;
	
	public float delay;

	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;

	public iTween.LoopType loopType = iTween.LoopType.pingPong;

	Vector3 pos;
	Vector3 euler;
	
	// Use this for initialization
	void Start ()
	{
		// A positive randomRange picks a random time around duration. For example, duration 1 and
		// randomRange 0.25 give a time between 0.75 and 1.25. Zero or less keeps duration exactly.
		float _duration = this.duration;
		if (this.randomRange > 0) {
			_duration = Random.Range (_duration - this.randomRange, _duration + this.randomRange);
		}
		// The "onupdate" string must match applyValue's name, or the tweened value is never
		// applied.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", this.from,
													"to", this.to,
													"easetype", this.easeType,
													"time", _duration,
													"looptype", this.loopType,
													"delay", this.delay,
													"onupdate", "applyValue"));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void applyValue (float val)
	{
		switch (targetType) {
		case TargetType.PositionX:
		case TargetType.PositionY:
		case TargetType.PositionZ:
			// The transform is read again on each call, so axes this component does not drive keep
			// whatever values they currently have.
			pos = transform.localPosition;
			switch (targetType) {
			case TargetType.PositionX:
				pos.x = val;
				break;
			case TargetType.PositionY:
				pos.y = val;
				break;
			case TargetType.PositionZ:
				pos.z = val;
				break;
			}
			transform.localPosition = pos;
			break;
		case TargetType.RotationX:
		case TargetType.RotationY:
		case TargetType.RotationZ:
			// Angles are in degrees, in world space. The rotation is rebuilt from all three Euler
			// angles after one is replaced.
			euler = transform.rotation.eulerAngles;
			switch (targetType) {
			case TargetType.RotationX:
				euler.x = val;
				break;
			case TargetType.RotationY:
				euler.y = val;
				break;
			case TargetType.RotationZ:
				euler.z = val;
				break;
			}
			transform.rotation = Quaternion.Euler (euler);
			break;
		case TargetType.LocalRattationX:
		case TargetType.LocalRattationY:
		case TargetType.LocalRattationZ:
			// Works like the world-space case above, but relative to the parent through
			// localRotation.
			euler = transform.localRotation.eulerAngles;
			switch (targetType) {
			case TargetType.LocalRattationX:
				euler.x = val;
				break;
			case TargetType.LocalRattationY:
				euler.y = val;
				break;
			case TargetType.LocalRattationZ:
				euler.z = val;
				break;
			}
			transform.localRotation = Quaternion.Euler (euler);
			break;
		}
	}
}
