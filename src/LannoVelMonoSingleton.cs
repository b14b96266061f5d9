/*
 * Lazily provides one shared component of type T: the instance registered in Awake, else one found
 * in the scene, else a new GameObject carrying T. Quitting clears the reference.
 */
using UnityEngine;

public abstract class LannoVelMonoSingleton<T> : MonoBehaviour
	where T : LannoVelMonoSingleton<T>
{
	protected LannoVelMonoSingleton() { }

	private static T m_Instance;
	public static T instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(T)) as T;
				if (m_Instance == null) {
					GameObject gameObject = new GameObject ("Temp Instance of " + typeof(T).ToString (), typeof(T));
					m_Instance = gameObject.GetComponent<T> ();

					// Only a created LannoVelConstants, or a type named GlobalPrefs, outlives
					// scene loads.
					if ((typeof(T) == typeof(LannoVelConstants)) || (typeof(T).ToString () == "GlobalPrefs")) {
						DontDestroyOnLoad (m_Instance);
					}
				} else {
					m_Instance.Init ();
				}
			}
			return m_Instance;
		}
	}

	private void Awake()
	{
		if (m_Instance == null) {
			m_Instance = this as T;
			m_Instance.Init();
		}
	}

	public virtual void Init() {}

	private void OnApplicationQuit()
	{
		m_Instance = null;
	}
}
