/*
 * Moves the menu camera between five screen objects and keeps the audio volume matched to the
 * saved sound flag. Start finds the screens, leaves only screens 0 and 1 active and parks the
 * camera on screen 0. moverCameraNuevaPosicion switches the destination screen on and starts
 * seekTargetDirect. That coroutine glides the camera there over 1.2 seconds and then hides every
 * other screen. The static screen fields are filled in Start, so both methods need Start to have
 * run first.
 */
using UnityEngine;
using System.Collections;

public class Cameraposition : MonoBehaviour 
{
	/// <summary>
	/// Static, so these hold the objects found by whichever instance's Start ran last.
	/// </summary>
	public static GameObject p0;
	public static GameObject p1;
	public static GameObject p2;
	public static GameObject p21;
	public static GameObject p3;
	
	private float switchingTargetTime=1.2f;
	
	void Start () 
	{
		p0=GameObject.Find("Pantalla0");
		p1=GameObject.Find("Pantalla1");
		p2=GameObject.Find("Pantalla2");
		p21=GameObject.Find("Pantalla2.1");
		p3=GameObject.Find("Pantalla3");
		
		// The screens sit 2000 units apart on x, and screen 2.1 sits 1000 units below screen 2.
		p2.SetActiveRecursively(false);
		p21.SetActiveRecursively(false);
		p3.SetActiveRecursively(false);	
		
		this.transform.position=new Vector3(-4000,0,-1000);
	}
	
	void Update ()
	{
		// The volume changes only when it sits exactly at 1 or 0, so a volume set to any other
		// value is left as it is.
		if(!Init.sonido)
		{
			if(AudioListener.volume==1.0)
			{
				Debug.Log("update sonido 0");
				AudioListener.volume=0.0f;
			}
		}
		else
		{
			if(AudioListener.volume==0.0)
			{
				Debug.Log("update sonido 1");
				AudioListener.volume=1.0f;
			}
		}
	}
	
	/// <summary>
	/// donde picks the screen. 0, 1, 2 and 3 map to x of -4000, -2000, 0 and 2000, and 21 maps to
	/// (0,-1000). Any other value keeps (0,0), so the camera glides to screen 2's spot while no
	/// screen is switched on or hidden. sl picks Slerp over Lerp.
	/// </summary>
	public void moverCameraNuevaPosicion(int donde,bool sl)
	{
		
		float x=0f;
		float y=0f;
		if(donde==0)
		{
			x=-4000;
		}

		if(donde==1)
		{
			x=-2000;
		}

		if(donde==2)
		{
			x=0;
		}

		if(donde==21)
		{
			x=0;
			y=-1000;
		}
				
		if(donde==3)
		{
			x=2000;
		}
		
		
		// The destination is switched on before the slide so it shows while the camera moves; the
		// other screens are hidden only on arrival.
		if(donde==0)
		{
			p0.SetActiveRecursively(true);
		}
		
		if(donde==1)
		{
			p1.SetActiveRecursively(true);
		}
		
		if(donde==2)
		{
			p2.SetActiveRecursively(true);
		}
		
		if(donde==21)
		{
			p21.SetActiveRecursively(true);
		}
		
		if(donde==3)
		{
			p3.SetActiveRecursively(true);
		}
		
		Vector3 aux=new Vector3(x,y,-1000);
		// A slide still running stops here, so its arrival cannot hide this destination.
		StopAllCoroutines();
		StartCoroutine(seekTargetDirect(aux,this.transform.position,donde,sl));
		
	}
	
	
	public IEnumerator seekTargetDirect(Vector3 aux,Vector3 inicio,int donde,bool sl)
	{
			
		Vector3 startingPosition = inicio;

		float switchingTargetTimeCurrent=0f;
	
		// t runs from 0 toward 1 over switchingTargetTime. For example, at 0.6 s t is 0.5, so a
		// Lerp from (-4000,0,-1000) to (-2000,0,-1000) gives x of -3000. The last frame's t stays
		// below 1, so the snap after the loop lands exactly on aux.
		while(switchingTargetTimeCurrent<switchingTargetTime)
		{
			
			float t = switchingTargetTimeCurrent/switchingTargetTime;
			
			Vector3 targetPosition = aux;
			Vector3 newPosition;
			
			if(sl)
			{
				// Slerp treats both points as directions from the origin and blends their lengths
				// as well, so the path bends instead of running straight.
				newPosition =Vector3.Slerp(startingPosition, targetPosition, t);
			}
			else
			{
				newPosition = Vector3.Lerp(startingPosition, targetPosition, t);
			}			
			switchingTargetTimeCurrent += Time.deltaTime;

			this.transform.position = newPosition;    

			yield return null;
		}
		this.transform.position=aux;
		
		// Each branch hides the four screens other than donde, so after a slide only the
		// destination stays active.
		if(donde==0)	
		{
			p1.SetActiveRecursively(false);
			p2.SetActiveRecursively(false);
			p21.SetActiveRecursively(false);
			p3.SetActiveRecursively(false);	
		}
		
		if(donde==1)	
		{
			p0.SetActiveRecursively(false);
			p2.SetActiveRecursively(false);
			p21.SetActiveRecursively(false);
			p3.SetActiveRecursively(false);	
		}

		if(donde==2)	
		{
			p0.SetActiveRecursively(false);
			p1.SetActiveRecursively(false);
			p21.SetActiveRecursively(false);
			p3.SetActiveRecursively(false);	
		}

		if(donde==21)	
		{
			p0.SetActiveRecursively(false);
			p1.SetActiveRecursively(false);
			p2.SetActiveRecursively(false);
			p3.SetActiveRecursively(false);	
		}
		
		if(donde==3)	
		{
			p0.SetActiveRecursively(false);
			p1.SetActiveRecursively(false);
			p2.SetActiveRecursively(false);
			p21.SetActiveRecursively(false);	
		}
	}
}
