// Stand-in for the Google Analytics plug-in: there is no analytics service here; the calls are
// logged. The instance is the one placed in the first scene, kept across scene loads.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen(string title) { Debug.Log("GoogleAnalytics.LogScreen: " + title); }
}
