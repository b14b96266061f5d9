using UnityEngine;

/// <summary>
/// The button sounds of the game, played through SoundMaster.
/// </summary>
public static class TELDAZASoundMaster
{
	/// <summary>
	/// A button that confirms or moves forward.
	/// </summary>
	public static void OK()
	{
		SoundMaster.PlaySound(Constants.SE_20);
	}

	/// <summary>
	/// A button that closes or goes back.
	/// </summary>
	public static void Cancel()
	{
		SoundMaster.PlaySound(Constants.SE_21);
	}
}
