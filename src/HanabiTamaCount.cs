/*
 * Holds a single static integer counter, shared program-wide and starting at zero.
 */
using UnityEngine;

public class HanabiTamaCount
{
	public static int Count = 0;
}
