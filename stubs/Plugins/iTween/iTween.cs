// Stand-in for the iTween plug-in (not served by a registry): ValueTo runs a value from "from" to
// "to" over "time" seconds after "delay", eased, sending it each frame to the "onupdate" method and
// calling "oncomplete" at the end, both by SendMessage as the plug-in does.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only five of iTween's ease types and two of its loop types exist in this stub; iTween also
	/// has others, such as the loop type loop.
	/// </summary>
	public enum EaseType { easeInOutQuad, easeInSine, easeOutSine, linear, easeOutBounce }
	public enum LoopType { none, pingPong }

	Hashtable args;
	float from, to, time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool forward = true;

	public static Hashtable Hash(params object[] pairs)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i]] = pairs[i + 1];
		return table;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.from = Number(args, "from", 0f);
		tween.to = Number(args, "to", 0f);
		tween.time = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
		// When no easetype is given, this stub eases with easeOutSine, unlike iTween, whose
		// default ease type is easeOutExpo.
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutSine;
		tween.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key)) return;
		gameObject.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (delay > 0f) { delay -= Time.deltaTime; return; }
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float eased = Ease(ease, forward ? t : 1f - t);
		Send("onupdate", from + (to - from) * eased);
		if (t < 1f) return;
		if (loop == LoopType.pingPong)
		{
			forward = !forward;
			elapsed = 0f;
			return;
		}
		Send("oncomplete", args["oncompleteparams"]);
		Destroy(this);
	}
}
