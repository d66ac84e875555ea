/*
 * On each physics step, reads this body's velocity and writes the same value back.
 */
using UnityEngine;

public class fijarsuelo : MonoBehaviour {

	
	void FixedUpdate()
	{
		Vector3 ve=rigidbody.velocity;
			rigidbody.velocity = ve;	
		
	}
	
}
