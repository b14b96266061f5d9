/*
 * Caches a FindObjectOfType lookup of T; it never creates one, so GetInstance returns null when
 * none exists, and OnDestroy clears the cache.
 */
using UnityEngine;

public abstract class SimpleSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    
	protected virtual void OnDestroy()
	{
		instance = null;
	}
	
    public static T GetInstance
    {
        get
        {
            if ( instance == null )
            {
                instance = FindObjectOfType( typeof( T ) ) as T;
            }
            
            return instance;
        }
    }
}
