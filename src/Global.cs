/*
 * Keeps a single object alive across scene loads, exposes the MarblesInit item storage through the
 * static stor and then loads the menu scene. A later copy destroys itself in Awake, so stor keeps
 * pointing at the storage found by the first one.
 */
using UnityEngine;

public class Global : MonoBehaviour {
		
	public static UIItemStorage stor=null;
    private static bool created = false;
	
	void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad (this.gameObject);
           	stor=GameObject.Find("MarblesInit").GetComponent<UIItemStorage>();
			
            created = true;
        }
        else
        {
            Destroy (this.gameObject);
        }
    }
	
	void Start()
	{
		Application.LoadLevel("menu");
	}	 
}
