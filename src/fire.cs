using UnityEngine;

public class fire : MonoBehaviour {
	
	public int tam;
	public static bool pulsado;
	
	public GestorMarbles gestor;
	
	void Awake () 
	{
		gestor=GameObject.Find("GestorMarbles").GetComponent<GestorMarbles>();
	}

	// Use this for initialization
	void Start () 
	{
		// pulsado is static, so each Start resets it for every instance.
		pulsado=false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		foreach(Touch touch in Input.touches)
		{
			// Only a touch's first frame counts, so a held finger fires once, passing tam.
			if(touch.phase == TouchPhase.Began)
			{
				if(guiTexture.HitTest(touch.position))
				{
					gestor.firePlayer(tam);
				}
			}
		}
	}
}
