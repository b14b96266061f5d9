/*
 * Base for debug menu panels; the menu drives Update and OnDisplay.
 */
using UnityEngine;

public abstract class ADebugWatcher {

	public abstract void OnDisplay();

	public abstract void Update();
}
