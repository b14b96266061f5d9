using UnityEngine;
using System.Collections;

/// <summary>
/// Switches its object off after a delay, for example once a fade-out has ended.
/// </summary>
public class AutoDisable : MonoBehaviour
{
	/// <summary>
	/// A later call restarts the delay. Switching the object off earlier cancels it.
	/// </summary>
	public void SetTimedDisable(float delay)
	{
		StopAllCoroutines();
		StartCoroutine(disableAfter(delay));
	}

	IEnumerator disableAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		gameObject.SetActive(false);
	}
}
