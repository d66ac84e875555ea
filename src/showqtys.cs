/*
 * Shows the count of powerup cual every frame; cual counts from 1, so cual 1 reads powerup[0].
 */
using UnityEngine;

public class showqtys : MonoBehaviour
{
	private void Update()
	{
		GetComponent<UILabel>().text = "You have: " + buypowerups.powerup[this.cual - 1];
	}

	public int cual;
}
