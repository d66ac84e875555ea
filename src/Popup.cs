/*
 * Handles the exit popup buttons: cual 1 reloads the menu scene and cual 2 closes the popup
 * through Orbit.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	
	public int cual;
	
	void OnClick()
	{	
		if(cual==1)
		{
			Application.LoadLevel("menu");
		}
		
		if(cual==2)
		{
			Camera.main.GetComponent<Orbit>().quitaPopup();
		}
	
		
	}
	
}
