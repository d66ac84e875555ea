/*
 * When clicked, opens a fixed web address in the device's browser.
 */
using UnityEngine;

public class Moregames : MonoBehaviour {

	void OnClick()
	{
		
		Application.OpenURL("http://branolio.com/games/games.html");
	}
}
