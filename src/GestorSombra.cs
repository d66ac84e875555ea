/*
 * Spawns a copy of the assigned shadow prefab and keeps it 0.3 units below this object every
 * frame.
 */
using UnityEngine;

public class GestorSombra : MonoBehaviour 
{
	public GameObject Sombra;
	
	void Start () 
	{
		// The field is overwritten with the spawned copy, so after Start it points at the copy;
		// collides destroys that copy when the marble is removed.
		Sombra=(GameObject)GameObject.Instantiate(Sombra);
	}
	
	void Update ()
	{
		// Unity compares a destroyed object as null, so this check stops Update once the shadow is
		// gone.
		if(Sombra!=null)
		{
			Vector3 aux=this.transform.position;
			aux.y=aux.y-0.3f;
			Sombra.transform.position=aux;
		}
	}
}
