/*
 * Renders one screenshot icon per marble prefab. Start loads every GameObject prefab from
 * Resources and places each one in the slot its name holds in a fixed list. Update starts the
 * captura coroutine whenever ready is set. Each run spawns the marble at index ind at Centropista,
 * enlarges it, removes its shadow, saves a screenshot and advances ind. The ready flag makes the
 * runs follow one another instead of overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneradorIconMarbles : MonoBehaviour {
	
	public GameObject playerMarble;
	public GameObject iaMarble;
	public bool humanPlayer;
	public int objetivo = -1;
	static int totalMarbles=13;
	static GameObject[] arrayMarbles = new GameObject[totalMarbles];
	static bool[] activasMarbles = new bool[totalMarbles];
	string directory = "Assets\\MarblesPrefab";

	int ind;
	GameObject centropista;
	GameObject puntosalida;

	/// <summary>
	/// Update clears this before starting captura and captura sets it again at its end, so only one
	/// capture runs at a time.
	/// </summary>
	bool ready;

	static InvDatabase[] database; 
	static GameObject[] tipoMarbles;
	static int totalTipoMarbles;

	/// <summary>
	/// Keeps prefabs in load order instead of list order, clears the first InvDatabase's items and
	/// begins at index 53.
	/// </summary>
	void StartOld () {
		database = UnityEngine.Object.FindSceneObjectsOfType(typeof(InvDatabase)) as InvDatabase[];
		UnityEngine.Object[] marblesLoad = Resources.LoadAll(string.Empty,typeof(GameObject));
		database[0].items.Clear();
		totalTipoMarbles = marblesLoad.Length;
		tipoMarbles = new GameObject[totalTipoMarbles];
		for (int i=0;i<marblesLoad.Length;i++){
			tipoMarbles[i]=(GameObject)marblesLoad[i];	
		}
		centropista = GameObject.Find("Centropista");
		puntosalida  = GameObject.Find("PuntoSalida");
		ind=53;
		ready=true;
	}
	// Use this for initialization
	void Start () {
		database = UnityEngine.Object.FindSceneObjectsOfType(typeof(InvDatabase)) as InvDatabase[];
		UnityEngine.Object[] marblesLoad = Resources.LoadAll(string.Empty,typeof(GameObject));
		
		// The order of names here fixes the icon numbering; a listed name with no loaded prefab
		// leaves a null slot.
		String cadena="Marblef9,Marblef16,Marblef11,Marblef8,Marblef0,Marblef13,Glass,Marble50,Marble101,Marble102,Marble100,Marble107,Marble109,Marble90,Marble86,Marble117,Marble118,Marblef2,Marble56,Marblef3,Marble140,Marblef6,Marble62,Marblef7,Marble153,Marblef5,Marble159,Marblef17,Marble161,Marblef14,Marble22,Marblef18,Marble105,Monolyth,Marble54,Marble127,Marble6,Marble75,Marble15,Marble64,Marble66,Marble61,Marble79,Marble116,Marble89,Marble9,Marble115,Marble92,Marble93,Marble95,Marble97,Marblebox8,Marblebox9,Marblebox0,Marblebox1,Marblebox10,Marblebox11,Marblebox12,Marblebox13,Marblebox14,Marblebox15,Marblebox16,Marblebox17,Marblebox18,Marblebox19,Marblebox2,Marblebox20,Marblebox21,Marblebox22,Marble99,Marblebox5,Marblebox25,Marblebox26,Marblebox27,Marblebox3,Marble98,Marblebox6,Marblebox24,Marblebox4,Marblebox23,Marblebox7,Marble37,Marblef1,Marble2,Marblef12,BeachBall,Drone,Ebano,Eye,Marble138,Giraffe,Marble142,Marble160,Marble152,Marble157,Marble121,Ball8,Marble53,Oxido,Tiger,Soccer";
		// ","[0] is the char ',' that Split expects.
		string[] listadoMarbles=cadena.Split(","[0]);
		totalTipoMarbles = listadoMarbles.Length;
		tipoMarbles = new GameObject[listadoMarbles.Length];
		// Each loaded prefab is looked up by name in the list above and takes its place there, so
		// icon n shows the marble at position n; a prefab that is not listed is left out.
		for (int i=0;i<marblesLoad.Length;i++){
			int pos=-1;
			for (int j=0;j<totalTipoMarbles;j++){
				if (listadoMarbles[j]==marblesLoad[i].name){
					pos=j;
					break;
				}
			}
			// If two loaded prefabs share a listed name, the later one overwrites the earlier.
			if (pos!=-1){ tipoMarbles[pos]=(GameObject)marblesLoad[i]; }
			centropista = GameObject.Find("Centropista");
			puntosalida  = GameObject.Find("PuntoSalida");
			ind=0;
			ready=true;
		}
		
	}
	void Update () {
		if (ready){
			ready=false;
			StartCoroutine(captura ());
		}
	}


	public IEnumerator captura(){
		float x=0.0f;
		float y=0.0f;
		float z=0.0f;

		x=centropista.transform.position.x;
		y=centropista.transform.position.y;
		z=centropista.transform.position.z;


		// Once ind reaches the list length nothing is spawned, but ready is still set again, so
		// Update keeps starting an empty coroutine every frame.
		if (ind<totalTipoMarbles){
			GameObject go;
			go = (GameObject)Instantiate (tipoMarbles[ind],new Vector3 (x,y ,z),Quaternion.AngleAxis(180f, Vector3.up));
			// These waits add up to 4 seconds per icon: the marble settles, then the shadow
			// removal takes effect, then the screenshot is written before the marble is destroyed.
			yield return new WaitForSeconds (1f);
			go.transform.localScale = new Vector3(4f,4f,4f);
			// Each prefab needs a GestorSombra component; destroying its Sombra keeps the shadow
			// out of the icon.
			Destroy(go.GetComponent<GestorSombra>().Sombra);
			yield return new WaitForSeconds (1f);
			// The index is zero-padded to three digits, so ind 7 gives iconmarble007.png.
			Application.CaptureScreenshot ("iconmarble"+ind.ToString ("000")+".png");
			yield return new WaitForSeconds (2f);
			Destroy (go);
			ind++;
		}

		
		ready=true;
		yield break;

	}

}
