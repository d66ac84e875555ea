/*
 * When clicked, slides the main camera to screen 1 along a Slerp path.
 */
using UnityEngine;

public class Playsingle : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void OnClick()
	{
		Camera.main.GetComponent<Cameraposition>().moverCameraNuevaPosicion(1,true);
		
	}
}
