using UnityEngine;

public class Screenshoot : MonoBehaviour 
{		
   
	// Update is called once per frame
	void LateUpdate () 
	{
		if (Input.GetKeyDown("k"))
		{
			// A random suffix lets repeated captures rarely overwrite each other.
			int someInt = Random.Range (0,999999);			
			Application.CaptureScreenshot("Screenshot"+someInt+".png");		
		}
	}
}
