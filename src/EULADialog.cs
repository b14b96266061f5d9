/*
 * Shows the licence buttons, routes their clicks through SendMessage to a configured target, and
 * Close unhooks them and hides the dialog.
 */
using UnityEngine;

/// <summary>
/// The licence agreement. Its buttons send agreeFunction or disagreeFunction to target, once
/// EnableAgreeButtons has made them clickable.
/// </summary>
public class EULADialog : MonoBehaviour
{
	public GameObject AgreeButton;
	public GameObject DisagreeButton;

	[HideInInspector]
	public GameObject target;
	[HideInInspector]
	public string agreeFunction;
	[HideInInspector]
	public string disagreeFunction;

	public void EnableAgreeButtons()
	{
		AgreeButton.SetActive(true);
		DisagreeButton.SetActive(true);
		// Assigning onClick replaces any earlier handler, so calling this twice does not stack
		// callbacks.
		UIEventListener.Get(AgreeButton).onClick = (go) => Agree();
		UIEventListener.Get(DisagreeButton).onClick = (go) => Disagree();
	}

	public void Agree()
	{
		// With DontRequireReceiver, a target lacking the named method raises no error.
		target.SendMessage(agreeFunction, SendMessageOptions.DontRequireReceiver);
	}

	public void Disagree()
	{
		target.SendMessage(disagreeFunction, SendMessageOptions.DontRequireReceiver);
	}

	public void Close()
	{
		// Handlers are cleared so the buttons stay inert until EnableAgreeButtons wires them
		// again.
		UIEventListener.Get(AgreeButton).onClick = null;
		UIEventListener.Get(DisagreeButton).onClick = null;
		gameObject.SetActive(false);
	}
}
