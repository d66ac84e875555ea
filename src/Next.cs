/*
 * When clicked, slides the main camera to the screen numbered by donde, along a Slerp path.
 */
using UnityEngine;

public class Next : MonoBehaviour {

	public int donde;
	void OnClick()
	{
		Camera.main.GetComponent<Cameraposition>().moverCameraNuevaPosicion(donde,true);
	}
}
