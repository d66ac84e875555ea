/*
 * Destroys its own GameObject at Start once Init.totalOwned is above 7, so a value of 8 or more
 * removes it.
 */
using UnityEngine;

public class tutorial : MonoBehaviour
{
	private void Start()
	{
		if (Init.totalOwned > 7)
		{
			Destroy(gameObject);
		}
	}
}
