/*
 * Shows a maintenance screen with the static error title and text. It then keeps running the
 * user's maintenance check and returns to the Title scene once the check's callback fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Maintenance : MonoBehaviour 
{
public UILabel MaintenanceTitleLabel;
public UILabel MaintenanceContentLabel;

	public static string errorTitle;
	public static string errorText;
	
	
	private void Start() 
	{
		MaintenanceTitleLabel.text = errorTitle;
		MaintenanceContentLabel.text = errorText;
		
		StartCoroutine( CheckMaintenanceRoutine() );
	}

	private IEnumerator CheckMaintenanceRoutine()
	{
		bool quit = false;

		while(!quit)
		{
			// Each check waits 120 seconds first, so the first check comes two minutes after
			// Start.
			yield return new WaitForSeconds(120.0f);
			yield return StartCoroutine(TELDAZAUser.CheckMaintenanceRoutine (SolriZoerverKJ.CheckStamina, () => { quit = true; } ));
		}
		
		

		TELDAZAUser.User = null;
		ScreenTransition.LoadLevel( "Title" );
	}

	private void OnApplicationFocus( bool focusStatus )
	{
		if( focusStatus )
		{
			// Regaining focus runs one immediate check, outside the polling timer, that ends in
			// the same return to the Title scene.
			StartCoroutine(TELDAZAUser.CheckMaintenanceRoutine (SolriZoerverKJ.CheckStamina, () => 
			{
				TELDAZAUser.User = null;
				ScreenTransition.LoadLevel( "Title" );
			} ));
		}
	}

	private void Update()
	{


	}
}
