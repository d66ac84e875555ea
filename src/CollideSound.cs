/*
 * Plays the assigned clip at the other object's position when a Marble-tagged object collides
 * here.
 */
using UnityEngine;

public class CollideSound : MonoBehaviour 
{
	public AudioClip sonidochoque;

	private void OnCollisionEnter(Collision collision)
	{
		if(collision.transform.tag == "Marble")
		{
			AudioSource.PlayClipAtPoint(sonidochoque, collision.transform.position);
		}
	}
}
