using UnityEngine;

public class initsound : MonoBehaviour
{
	/// <summary>
	/// Sets the checkbox from the current sound flag when the scene starts.
	/// </summary>
	private void Start()
	{
		UICheckbox component = base.GetComponent<UICheckbox>();
		if (Init.sonido)
		{
			component.Set2(true);
			Debug.Log("start check true");
		}
		else
		{
			component.Set2(false);
			Debug.Log("start check false");
		}
	}
}
