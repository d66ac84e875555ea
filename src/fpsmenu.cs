/*
 * Shows the average frames per second on a UILabel, refreshed every two seconds with two decimals.
 */
using UnityEngine;

public class fpsmenu : MonoBehaviour
{
	private void Start()
	{
		this.timeleft = this.updateInterval;
	}

	private void Update()
	{
		this.timeleft -= Time.deltaTime;
		// Adds timeScale/deltaTime each frame; at 60 fps with timeScale 1, each frame adds about
		// 60, giving 60.00.
		this.accum += Time.timeScale / Time.deltaTime;
		this.frames += 1f;
		if (this.timeleft <= 0f)
		{
			GetComponent<UILabel>().text = (this.accum / this.frames).ToString("f2");
			this.timeleft = this.updateInterval;
			this.accum = 0f;
			this.frames = 0f;
		}
	}

	private float updateInterval = 2f;

	private float accum;

	private float frames;

	private float timeleft;
}
