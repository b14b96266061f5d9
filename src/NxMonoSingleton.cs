/*
 * Lazy per-type singleton: instance returns the cached T, else one found in the scene, else a new
 * game object carrying T, and calls Init once when it first caches the reference; a T that wakes
 * before any lookup claims the slot in Awake instead.
 */
using UnityEngine;

public abstract class NxMonoSingleton<T> : MonoBehaviour where T : NxMonoSingleton<T>
{
	private static T m_Instance;
	
	public static T instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(T)) as T;
				if (m_Instance == null)
				{
					m_Instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
					if(typeof(T).ToString() == "NxDownloads" || typeof(T).ToString() == "GlobalPrefs")
					{
						DontDestroyOnLoad(m_Instance);
					}
				}
				m_Instance.Init();
			}
			return m_Instance;
		}
	}
	
	private void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
			m_Instance.Init();

		}
	}
	
	public virtual void Init ()
	{

	}
	
	private void OnApplicationQuit()
	{
		// release reference on exit
		m_Instance = null;
	}
}
