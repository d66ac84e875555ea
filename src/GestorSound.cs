/*
 * When activated, logs the event and flips the saved sound setting through Init.cambiaSonido.
 */
using UnityEngine;

public class GestorSound : MonoBehaviour {
	    
	
	void OnActivate()
	{
		Debug.Log("on activate");
		Init.cambiaSonido();
	}
}
