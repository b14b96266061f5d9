/*
 * While the left button is held, each frame casts a 200-unit ray against layer 9 and hands the
 * parent of the hit collider to the Board; otherwise it releases the clicked zones every frame,
 * unless IgnoreInput is set.
 */
using UnityEngine;

public class InputController : SimpleSingleton <InputController>
{
	public static bool IgnoreInput = false;

	// Update is called once per frame
	void Update()
	{
		if (IgnoreInput)
		{
			return;
		}
		//Look for clicked zone
		if (Input.GetMouseButton(0))
		{
			Ray ClickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit ClickHit;
			bool hitSomething = Physics.Raycast(ClickRay, out ClickHit, 200.0f, 1 << 9);
			if (hitSomething)
			{
				SimpleSingleton <Board>.GetInstance.AddClickedZones(ClickHit.collider.transform.parent.gameObject);
			}
		}
		else
		{
			SimpleSingleton <Board>.GetInstance.ReleaseClickedZones();
		}
	}
}
