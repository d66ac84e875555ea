/*
 * Drives the match camera and the end of each shot. Update advances a frame counter after a shot
 * and waits for gestor.marblesParadas to turn from false to true. At that point it switches off
 * every power-up and hands the turn over when no marble was knocked out. It also opens the exit
 * popup on Escape and places the camera, from touches on a human turn or at a fixed distance
 * otherwise. moverCameraNuevaPosicion and seekTargetDirect glide the camera behind the target and
 * pass the final angles back to the touch orbit.
 */
using UnityEngine;
using System.Collections;

public class Orbit : MonoBehaviour
{
	public Transform target;
	public Rigidbody marblepp;
	
	public GestorMarbles gestor;
	
	private float distance=7.0f;
	private float alturacamara=5.0f;
	private float alturacamaraia=6.0f;
	private float distanceia=10.0f;

	private float xSpeed = 40.0f;
	private float ySpeed = 120.0f;

	private float yMinLimit =	0f;
	private float yMaxLimit =	0f;

	private float switchingTargetTime=1.8f;
	public bool cameraReady=false;	
	
	/// <summary>
	/// x and y are the orbit yaw and pitch in degrees; Start and seekTargetDirect reload them from
	/// the camera's angles.
	/// </summary>
	private float x = 0.0f;
	private float y = 0.0f;
	
	/// <summary>
	/// An empty helper transform created in Start that marks where seekTargetDirect ends.
	/// </summary>
	private Transform targetFly;	
	private bool askExit;
	
	public bool paradas=true;
	public bool paradasold=true;
	
	public GameObject popup;
	
	public void setTarget(Transform tt)
	{
		this.target=tt;	
	}
	
	public void setMarblepp(Rigidbody rb)
	{
		this.marblepp=rb;	
	}
	
	void Awake () 
	{
		gestor=GameObject.Find("GestorMarbles").GetComponent<GestorMarbles>();
	}
		
	void Start ()
	{
		this.transform.position=GameObject.Find("PuntoSalida").transform.position;
			
		// Raises the camera 5 units above PuntoSalida, aims it at the origin and backs it off by
		// distance (7) before reading its angles.
		this.transform.Translate(0f,5f,0f);
		this.transform.LookAt(Vector3.zero);
		this.transform.Translate(0.0f,0.0f,-distance);
		Vector3 angles = this.transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		this.cameraReady=true;
		
		targetFly=new GameObject().transform;
		
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
		
		askExit=false;
		
		if(!Init.sonido)
		{
			AudioListener.volume=0.0f;
		}
	}
	
	void Update ()
	{
		// contFired counts frames after a shot. Values 1 to 3 step up once per frame, so the stop
		// check starts three frames after the counter is set to 1.
		if(gestor.contFired>=1 && gestor.contFired<=3)
		{
			gestor.contFired++;
		}
		
		if(gestor.contFired>=4)
		{
			paradasold=paradas;
			paradas=gestor.marblesParadas();
			// Only the false-to-true edge counts, so the power-ups are switched off once per stop.
			// paradas starts true, so a frame with moving marbles has to come first.
			if(paradasold==false && paradas==true)
			{
				gestor.desactivarForcefield();
				gestor.desactivarCannon();
				gestor.desactivarBomb();
				gestor.desactivarNinja();
				gestor.desactivarHammer();
				
				// The turn passes to the other player only when no marble was knocked out. Setting
				// contFired to 0 pauses the stop check until the next shot.
				if(gestor.bolasSacadas==0)
				{
					gestor.contFired=0;
					StartCoroutine(gestor.changePlayer());	
				}
				
				
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			askExit=true;
			popup.SetActiveRecursively(true);
		}
		
		if(cameraReady)
		{
			if(gestor.humanPlayer)
			{
				humanMovement();
			}
			else
			{
				// On the other player's turn, the camera sits on target and moves back distanceia
				// (10) along its own forward axis, keeping its rotation.
				this.transform.position=target.position;
				this.transform.Translate(0,0,-distanceia);
			}
		}	
	}	
	
	public void quitaPopup()
	{
		askExit=false;
		popup.SetActiveRecursively(false);
	}
	
	private void humanMovement()
	{
		if (target)
		{
			
			float incremento=0f;
			foreach(Touch touch in Input.touches)
			{
				// A touch within 100 pixels of the left or right edge turns the camera, and a
				// higher touch turns it faster. For example, a touch at the top of the screen
				// gives incremento 3, so x changes by 3*40 = 120 degrees per second.
				incremento=touch.position.y/Screen.height*3f;
				if(touch.position.x<100)
				{
					x-= incremento*xSpeed*Time.deltaTime;	
				}
				
				if(touch.position.x>Screen.width-100)
				{
					x+= incremento*xSpeed*Time.deltaTime;
				}
			}
								
			
			// Pitch is fixed at 25 degrees, so touches change only the yaw.
			y=25f;
			
			this.transform.rotation=Quaternion.Euler (y, x, 0);
			// Places the camera distance (7) behind target along the rotated back axis, which
			// makes it orbit around the target.
			this.transform.position=Quaternion.Euler (y, x, 0)*new Vector3 (0.0f, 0.0f, -distance) + target.position;
		}
	}
	
	/// <summary>
	/// Wraps an angle below -360 or above 360 once, then clamps it into min to max.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
	    if (angle < -360)
			angle += 360;
	    if (angle > 360)
			angle -= 360;
	    return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// targetFly copies target's position and faces the object from gestor.transformObjetivo. It
	/// then steps back and up: 7 back and 5 up on a human turn, 10 back and 6 up otherwise.
	/// </summary>
	public void moverCameraNuevaPosicion(Vector3 posbola)
	{
		Transform objetivo=gestor.transformObjetivo();		
			
		targetFly.position=target.position;
		targetFly.LookAt(objetivo);
		
		
		if(gestor.humanPlayer)
		{
			targetFly.Translate(0,0,-distance);
						
			targetFly.Translate (Vector3.up * alturacamara);
		}
		else
		{
			targetFly.Translate(0,0,-distanceia);
						
			targetFly.Translate (Vector3.up * alturacamaraia);
		}
		StartCoroutine(seekTargetDirect(posbola));
	}
	
	/// <summary>
	/// Over 1.8 seconds the camera moves toward targetFly while its look point moves from posbola
	/// to target's live position, so it follows a moving target. The loop ends with t below 1,
	/// which leaves the camera just short of targetFly. The angles it ends on become the new orbit
	/// yaw and pitch.
	/// </summary>
	public IEnumerator seekTargetDirect(Vector3 posbola)
	{
				
		Transform transObjetivo=gestor.transformObjetivo();	
			
		Vector3 startingPosition = this.transform.position;


		Vector3 startingDondeMirar = posbola;
			
		float switchingTargetTimeCurrent=0f;
	
		while(switchingTargetTimeCurrent<switchingTargetTime)
		{
			
			float t = switchingTargetTimeCurrent/switchingTargetTime;
			
			Vector3 targetPosition = targetFly.position;
			Vector3 newPosition = Vector3.Lerp(startingPosition, targetPosition, t);
			
			Vector3 dondemirar = target.position;
			Vector3 newdondemirar = Vector3.Lerp(startingDondeMirar, dondemirar, t);
			
			 switchingTargetTimeCurrent += Time.deltaTime;

			this.transform.position = newPosition;    
			this.transform.LookAt(newdondemirar);

			yield return null;
		}
			
		Vector3 angles = this.transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		cameraReady=true;
	}
	

}
