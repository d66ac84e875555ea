/*
 * Applies the active power-up when this object hits something, reading the flags and marble
 * references from GestorMarbles. With the cannon, a struck marble is counted as won, removed from
 * gestor and destroyed together with its shadow. With the bomb, an explosion pushes nearby
 * rigidbodies except the table, other explosions and the current player's own marble. With the
 * hammer, the struck body gets a push. Several flags can be set at once, and each set flag runs in
 * turn.
 */
using UnityEngine;

public class collides : MonoBehaviour {
 
    public Transform explosionPrefab;
	
	public GestorMarbles gestor;
	
	/// <summary>
	/// radius and power set the bomb's overlap sphere and its explosion impulse.
	/// </summary>
	int radius=3;
	float power=10f;

	void Awake () 
	{
		gestor=GameObject.Find("GestorMarbles").GetComponent<GestorMarbles>();
	}
 
    /// <summary>
    /// Only the power-up flags on gestor choose the effect; with none set, a hit does nothing here.
    /// The cannon acts on marbles alone, as CollideSound tells them, not on the table.
    /// </summary>
    void OnCollisionEnter(Collision collision) 
	{
		
		
		if(gestor.cannon==true && collision.transform.tag == "Marble")
		{
			// The explosion is placed at the first contact point and turned so its up axis follows
			// the contact normal.
			ContactPoint contact = collision.contacts[0];
	        Quaternion rotation = Quaternion.FromToRotation (Vector3.up, contact.normal);
	        Vector3 position = contact.point;
	        Instantiate(explosionPrefab, position, rotation);
			
			// number is passed to borrarMarble and id to marcarGanada, so the struck marble must
			// carry marblesProps.
			int contNumber=collision.gameObject.GetComponent<marblesProps>().number;
			int contId=collision.gameObject.GetComponent<marblesProps>().id;
			
			gestor.marcarGanada(contId);
			gestor.bolasSacadas++;
			
			gestor.borrarMarble(contNumber);
			
			// The shadow is a separate object, so it is destroyed on its own; the struck marble
			// must also carry GestorSombra.
			Destroy(collision.gameObject.GetComponent<GestorSombra>().Sombra);
			Destroy(collision.gameObject);
		}
		
		// Unlike the cannon, the bomb goes off on any collision, with no tag check.
		if(gestor.bomb==true)
		{
			ContactPoint contact = collision.contacts[0];
	        Quaternion rotation = Quaternion.FromToRotation (Vector3.up, contact.normal);
	        Vector3 position = contact.point;
	        Instantiate(explosionPrefab, position, rotation);
			
								
			// The blast is centred on this object, while the explosion effect appears at the
			// contact point.
			Vector3 explosionPos=this.transform.position;
	        Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
			GameObject mipropiobola;
			
			// The marble of whichever player's turn it is stays out of the blast.
			if(gestor.humanPlayer)
			{
				mipropiobola=gestor.playerMarble;
			}
			else
			{
				mipropiobola=gestor.iaMarble;
			}
				
			
	        foreach (Collider hit in colliders) 
			{
				if (!hit)
				{
					continue;
				}
				else
				{
					if(hit.name.Equals("Explosion"))
					{
						continue;
					}					
					else
					{ 
						if(hit.name.Equals("Billar"))
						{
							continue;
						}
						
						else
						{
							if(hit.gameObject==mipropiobola)
							{
								continue;
							}
							else
							{
								// Uses impulse mode with an upward modifier of 0, so bodies near
								// the centre get up to power (10) and the push fades to nothing at
								// radius (3).
								if (hit.rigidbody)
									hit.rigidbody.AddExplosionForce(power, explosionPos, radius,0, ForceMode.Impulse );
							}
						}						
					}	
				}
	        }
		}
		
		if(gestor.hammer==true)
		{
			ContactPoint contact = collision.contacts[0];
	        if (collision.rigidbody)
			{
				// Gives the struck body an impulse of 10 along the reversed first contact normal.
				collision.rigidbody.AddForce(contact.normal * -10, ForceMode.Impulse);
			}
		}
    }
}
