/*
 * Stores a marble's number and id, which collides reads to remove the marble and record it as won.
 */
using UnityEngine;

public class marblesProps : MonoBehaviour {

	public int number;
	public int id;
	
}
