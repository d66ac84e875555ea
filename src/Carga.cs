/*
 * On start, copies slots 0 to 100 from the shared Global.stor inventory into this object's child
 * storage, after logging both item counts.
 */
using UnityEngine;

public class Carga : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		UIItemStorage tienda=Global.stor.GetComponentInChildren<UIItemStorage>();
		
		Debug.Log("aux"+tienda.items.Count);
		Debug.Log("carga"+this.GetComponentInChildren<UIItemStorage>().items.Count);
		for(int i=0;i<=100;i++)
		{
			this.GetComponentInChildren<UIItemStorage>().Replace(i,tienda.GetItem(i));
		}
	}
}
