/*
 * Holds a map name, set once by the constructor.
 */
using UnityEngine;
using Prime31;

public class BaseMap
{
    public string Name;

    public BaseMap(string name)
	{
        Name = name;
	}
}
