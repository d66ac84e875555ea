/*
 * Rewrites the attached UILabel every frame with the shared buypowerups.coins count.
 */
using UnityEngine;

public class showcoins : MonoBehaviour
{
	private void Update()
	{
		GetComponent<UILabel>().text = "Coins: " + buypowerups.coins;
	}
}
