/*
 * On Start, sets the attached UICheckbox through Set2 to match Init.sonido and logs which value
 * was used.
 */
using UnityEngine;

public class initsound : MonoBehaviour
{
	private void Start()
	{
		UICheckbox checkbox = GetComponent<UICheckbox>();
		if (Init.sonido)
		{
			checkbox.Set2(true);
			Debug.Log("start check true");
		}
		else
		{
			checkbox.Set2(false);
			Debug.Log("start check false");
		}
	}
}
