/*
 * Every frame, shows this label while the player owns too few marbles for the tier set in cual,
 * and hides it once the count passes that tier's limit. Tiers 2, 3, 4 and 5 unlock above 7, 14, 25
 * and 50 owned marbles; any other cual leaves the label untouched.
 */
using UnityEngine;

public class LabelLocked : MonoBehaviour {

	public int cual;
	
	// Update is called once per frame
	void Update () 
	{
		if(cual==2)
		{
			if(Init.totalOwned>7)
			{
				GetComponent<UILabel>().enabled=false;
			}
			else
			{
				GetComponent<UILabel>().enabled=true;
			}
		}
		if(cual==3)
		{
			if(Init.totalOwned>14)
			{
				GetComponent<UILabel>().enabled=false;
			}
			else
			{
				GetComponent<UILabel>().enabled=true;
			}
		}
		if(cual==4)
		{
			if(Init.totalOwned>25)
			{
				GetComponent<UILabel>().enabled=false;
			}
			else
			{
				GetComponent<UILabel>().enabled=true;
			}
		}
		if(cual==5)
		{
			if(Init.totalOwned>50)
			{
				GetComponent<UILabel>().enabled=false;
			}
			else
			{
				GetComponent<UILabel>().enabled=true;
			}
		}
	}
}
