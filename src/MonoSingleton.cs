/*
 * Provides one lazily found or created instance per MonoBehaviour subclass T, cached in a static
 * field; only SoundMaster and a type named GlobalPrefs get created instances that survive scene
 * loads.
 */
using UnityEngine;

///MonoBehaviourをSINGLETONにするためのクラス
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	#region MEMBER
	private static T m_Instance;
	#endregion
	#region PUBLIC
	public static T instance
	{
		get
		{
			if( m_Instance == null )
			{
				m_Instance = (T)FindObjectOfType( typeof( T ) );
				if( m_Instance == null )
				{
					m_Instance = new GameObject("Temp Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
					if(typeof(T) == typeof(SoundMaster) || typeof(T).ToString() == "GlobalPrefs")
						DontDestroyOnLoad(m_Instance);
				}
				// Init runs on every cache refill, whether the instance was found or created.
				m_Instance.Init();
			}
			return m_Instance;
		}
	}
	public virtual void Init(){}
	#endregion
	#region PROTECTED
	protected MonoSingleton() {}
	#endregion
}
