/*
 * Slows this body on each physics step once its speed gets low, and puts it to sleep when it is
 * nearly still.
 */
using UnityEngine;

public class frenar : MonoBehaviour {

	
	void FixedUpdate()
	{
				
			Vector3 ve=rigidbody.velocity; 
			
			float ma=Mathf.Abs(ve.sqrMagnitude);
			
			// Works on squared speed. Between 0.2 and 1, a force opposite the velocity and twice
			// its size is added; between 0.001 and 0.2, the body is put to sleep; outside 0.001 to
			// 1, nothing happens. For example, velocity (0.5,0,0.5) gives 0.5, so a force of
			// (-1,0,-1) is added.
			if(ma>0.001f && ma<1.0f)
			{
				if(ma>0.2f)
				{
					Vector3 direccion=(-ve);
					rigidbody.AddForce(direccion*(2f));
				}
				else
				{
					rigidbody.Sleep();
				}
			}						
		
	}
}
