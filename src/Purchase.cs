/*
 * Holds only a public number, cual, set on each instance, with no behaviour of its own.
 */
using UnityEngine;

public class Purchase : MonoBehaviour {

	public int cual;
}
