/*
 * On Escape, modo 0 quits the application and modo 1 slides the main camera back to screen 0 along
 * a straight path. A click always quits.
 */
using UnityEngine;

public class Quit : MonoBehaviour {
	
	public int modo;
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(modo==0)
			{
				Application.Quit();
			}
			if(modo==1)
			{
				Camera.main.GetComponent<Cameraposition>().moverCameraNuevaPosicion(0,false);
			}
			
		}
	}
	
	void OnClick()
	{		
		Application.Quit();
	}	

}
