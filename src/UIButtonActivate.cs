using UnityEngine;

/// <summary>
/// This script activates the specified game object when the button is clicked.
/// In order to activate the object, it must not be visible in the scene.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	/// <summary>
	/// Target game object to activate.
	/// </summary>
	
	public GameObject target;

	/// <summary>
	/// Whether the target object will be activated or deactivated.
	/// </summary>

	public bool state = true;

	/// <summary>
	/// NGUI click message. Nothing happens without a target, and a false state deactivates it.
	/// </summary>
	void OnClick ()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}
