/*
 * Runs one match of a marble game. Start lays out 13 ring marbles taken from the item database and
 * creates a player shooter and an AI shooter at the start point, then picks at random which side
 * shoots first. A shot comes from firePlayer, which uses the camera direction and a charge level,
 * or from fireIA, which aims at the nearest ring marble with noise that shrinks as the level
 * rises. Each physics step, FixedUpdate refreshes the won/lost icons and power-up cards, puts
 * fallen marbles to sleep and runs the AI turn. Other scripts report results through marcarGanada
 * and borrarMarble and pass the turn with changePlayer, which waits for marblesParadas. When no
 * ring marble is left active, mensajeFinal scores the match, grants rewards on a win and loads the
 * menu.
 */
using UnityEngine;
using System.Collections;

public class GestorMarbles : MonoBehaviour {

	/// <summary>
	/// Index into arrayMarbles of the AI's target; -1 means no target yet, so FixedUpdate picks
	/// one. 997, set by activarPlayer, marks the human's turn; transformObjetivo maps both -1 and
	/// 997 to the track centre.
	/// </summary>
	public int objetivo = -1;
	
	/// <summary>
	/// One prefab per item of Init.database[0], filled in Start, so an item id indexes straight
	/// into this array.
	/// </summary>
	private static GameObject[]		tipoMarbles;
	private static int				totalTipoMarbles;

	public GameObject				playerMarble;
	public GameObject				iaMarble;		
	
	/// <summary>
	/// Sizes every per-marble array; FixedUpdate has exactly 13 icon slots, and posicionInicio
	/// centres its rows with i-6, which assumes 13 marbles.
	/// </summary>
	private static int				totalMarbles = 13;
	/// <summary>
	/// Static, so these arrays outlive the scene object; Start rewrites all 13 slots every time a
	/// match begins. A slot index here is the number stored in marblesProps.
	/// </summary>
	private static GameObject[]		arrayMarbles = new GameObject[totalMarbles];
	/// <summary>
	/// Cleared by borrarMarble; marblesParadas, masCercanaIA, todasDesactivadas and lookObjetivo
	/// skip inactive slots.
	/// </summary>
	private static bool[]			activasMarbles = new bool[totalMarbles];

	public GameObject				mensawon;
	public GameObject				mensalose;
	
	/// <summary>
	/// True on the human's turn. It also decides which shooter activarCannon, desactivarCannon and
	/// marcarGanada act on.
	/// </summary>
	public bool						humanPlayer;
	
	// DECLARAMOS LOS OBJETOS PISTA
	private GameObject				centropista;
	private GameObject				puntosalida;
	
	/// <summary>
	/// Distance from the track centre to the start point, set in Start; fireIA subtracts a target's
	/// distance from the centre from it.
	/// </summary>
	private float					radio;

	/// <summary>
	/// Next free slot in ganadasplayer and ganadasia; both are reset to 0 in Start.
	/// </summary>
	private int						indpl;
	private int						india;
	
	/// <summary>
	/// This class only resets it to 0 on each shot and each turn change.
	/// </summary>
	public int						bolasSacadas;
	/// <summary>
	/// Set to 1 after every shot; this class never clears it.
	/// </summary>
	public int						contFired;
	/// <summary>
	/// Set by mensajeFinal so the end message and the rewards are applied once per match.
	/// </summary>
	private bool					mensajeactivo;
	
	/// <summary>
	/// Item ids of the marbles the player has won, in order; -1 marks an empty slot. The count of
	/// non -1 entries is the player's score.
	/// </summary>
	public int[]					ganadasplayer = new int[totalMarbles];
	public GameObject				ganada1;
	public GameObject				ganada2;
	public GameObject				ganada3;
	public GameObject				ganada4;
	public GameObject				ganada5;
	public GameObject				ganada6;
	public GameObject				ganada7;
	public GameObject				ganada8;
	public GameObject				ganada9;
	public GameObject				ganada10;
	public GameObject				ganada11;
	public GameObject				ganada12;
	public GameObject				ganada13;
	
	/// <summary>
	/// Same layout as ganadasplayer, for the AI side.
	/// </summary>
	public int[]					ganadasia = new int[totalMarbles];
	public GameObject				perdida1;
	public GameObject				perdida2;
	public GameObject				perdida3;
	public GameObject				perdida4;
	public GameObject				perdida5;
	
	/// <summary>
	/// Power-up flags for the side whose turn it is; Start, changePlayer, activarPlayer and
	/// activarIA all clear them.
	/// </summary>
	public bool						cannon;
	public bool						forcefield;
	public bool						bomb;
	public bool						ninja;
	public bool						hammer;
	
	public GameObject				perdida6;
	public GameObject				perdida7;
	public GameObject				perdida8;
	public GameObject				perdida9;
	public GameObject				perdida10;
	public GameObject				perdida11;
	public GameObject				perdida12;
	public GameObject				perdida13;
	public GameObject				carta1;
	public GameObject				carta2;
	public GameObject				carta3;
	public GameObject				carta4;
	public GameObject				carta5;
	public Material					mattrailcannon;
	public GameObject				GOforcefield;
	public Transform				explosionprefab;
	public AudioClip				sonidochoque;
	/// <summary>
	/// Item id of the prefab used for the player shooter.
	/// </summary>
	public int						playersave;
	
	public GameObject				ninjamarble;
	
	/// <summary>
	/// Number of owned items among ids 0..100, counted in Start; fireIA uses it as the AI's base
	/// skill level.
	/// </summary>
	private int						marblesOwned;

	public GameObject				whostart;
	
	// CARGANDO MODELOS DE LA INVENTORY
	private string					directory = @"Assets\MarblesPrefab";
	void Start(){

		// The integer Random.Range excludes its upper bound, so this is a coin flip between 0 and
		// 1.
		if (Random.Range(0, 2) == 1) {
			humanPlayer = true;
		} else {
			humanPlayer = false;
		}
		
		// A collection of 10 or fewer (Init.totalOwned) always lets the human start.
		if (Init.totalOwned <= 10){humanPlayer = true;}
		
		if (!humanPlayer){
			whostart.GetComponent<UILabel>().text = "Player 2 start!";
			whostart.active = true;
			Destroy(whostart.gameObject, 2.0f);
		}else{
			whostart.GetComponent<UILabel>().text = "You start!";
			whostart.active = true;
			Destroy(whostart.gameObject, 2.0f);
		}
		
		playerMarble = new GameObject();
		iaMarble = new GameObject();
		
		mensajeactivo = false;
		
		totalTipoMarbles = Init.database[0].items.Count;
		tipoMarbles = new GameObject[totalTipoMarbles];
		
		for (int i=0; i<totalTipoMarbles; i++){
			tipoMarbles[i] = Init.database[0].items[i].attachment; 
		}
		
		cannon				= false;
		forcefield			= false;
		bomb				= false;
		ninja				= false;
		hammer				= false;
		
		// Turns off collisions between layer 0 (Default) and layer 9.
		Physics.IgnoreLayerCollision(0,9);
		
		centropista = GameObject.Find("Centropista");
		puntosalida = GameObject.Find("PuntoSalida");
				
		// The start point's distance from the centre gives the track radius.
		radio = Vector3.Distance(puntosalida.transform.position, centropista.transform.position);
		
		int 		ind;
		// Init.owned is read for ids 0..100, so 101 entries. Both lists are filled in ascending id
		// order, with cOwned and cNotOwned as their lengths.
		int[]		indOwned = new int[101];
		int[]		indNotOwned = new int[101];
		
		int			cOwned = 0;
		int			cNotOwned = 0;
		
		for(int i=0; i<=100; i++){
			if (Init.owned[i]){
				indOwned[cOwned] = i;
				cOwned++;
			}else{
				indNotOwned[cNotOwned] = i;
				cNotOwned++;	
			}
		}
		
		marblesOwned = cOwned;
		
		float		x=0;
		float		y=0;
		float		z=0;
		
		// Picks one of the eight layouts 0..7 in posicionInicio.
		int			tipo = Random.Range(0,8);
		
		Vector3		pos;
		
		for(int i=0; i<totalMarbles; i++){
			
			pos = posicionInicio(tipo,i);
			
			x = pos.x; 
			y = pos.y; 
			z = pos.z; 

			// The last ring marble (slot 12) is always an item the player does not own, so winning
			// it grows the collection. Below 70 owned, it is drawn from the first two thirds of
			// the not-owned list, which holds the lowest ids. Example: cNotOwned 60 gives
			// Range(0,40), which is positions 0..39.
			if (i==totalMarbles-1){
				if (marblesOwned < 70){
					ind = indNotOwned[Random.Range(0, (cNotOwned*2/3))];
				}else{
					ind = indNotOwned[Random.Range(0, cNotOwned)];				}
			}else{
				// The other twelve are random owned items, and the same id can appear more than
				// once.
				ind = indOwned[Random.Range(0, cOwned)];
			}

			arrayMarbles[i] = (GameObject) Instantiate(tipoMarbles[ind], new Vector3(x,y,z), Quaternion.identity);
			
			// number is the slot index, which borrarMarble expects; id is the item id.
			arrayMarbles[i].GetComponent<marblesProps>().number = i;
			arrayMarbles[i].GetComponent<marblesProps>().id = ind;
			
			arrayMarbles[i].AddComponent("CollideSound");
			arrayMarbles[i].GetComponent<CollideSound>().sonidochoque = sonidochoque;
			
			activasMarbles[i] = true;
			
			// -1 marks every win slot as empty.
			ganadasplayer[i] = -1;
			ganadasia[i] = -1;

		}
		
		indpl = 0;
		india = 0;
		
		// Both shooters are random owned items placed on the start point.
		ind = indOwned[UnityEngine.Random.Range(0, cOwned)];
				
		x=puntosalida.transform.position.x;
		y=puntosalida.transform.position.y;
		z=puntosalida.transform.position.z;
		
		playerMarble = (GameObject) Instantiate(tipoMarbles[ind], new Vector3(x,y,z), Quaternion.identity);
		playersave = ind;
		// The codes 999 and 998 identify the player and AI shooters to goInicio and masCercanaIA.
		playerMarble.GetComponent<marblesProps>().number = 999;
		playerMarble.AddComponent("collides");
		playerMarble.GetComponent<collides>().explosionPrefab = explosionprefab;
		// Shooters go on layer 10.
		playerMarble.layer = 10;
		// Only the side whose turn it is stays active.
		if (!humanPlayer) 
			playerMarble.SetActiveRecursively(false);
	
		playerMarble.AddComponent("CollideSound");
		playerMarble.GetComponent<CollideSound>().sonidochoque = sonidochoque;
	    
	    ind = indOwned[UnityEngine.Random.Range(0, cOwned)];

		iaMarble = (GameObject) Instantiate(tipoMarbles[ind], new Vector3(x,y,z), Quaternion.identity);
		iaMarble.GetComponent<marblesProps>().number = 998;
		iaMarble.AddComponent("collides");
		iaMarble.GetComponent<collides>().explosionPrefab = explosionprefab;
		iaMarble.layer = 10;
		if (humanPlayer) 
			iaMarble.SetActiveRecursively(false);

		iaMarble.AddComponent("CollideSound");
		iaMarble.GetComponent<CollideSound>().sonidochoque = sonidochoque;

		// The camera starts on the player shooter even when the AI moves first.
		Camera.main.GetComponent<Orbit>().setTarget(playerMarble.transform);
		Camera.main.GetComponent<Orbit>().setMarblepp(playerMarble.rigidbody);

	}
	
	
	/// <summary>
	/// Returns the start position of ring marble i (0..12) for layout tipo, always at the centre's
	/// height. Layout 0 is a circle of radius 4 in 25° steps. Layout 1 is that circle drifting by
	/// (-0.5i, +0.5i). Layout 3 is a radius-5 circle in 35° steps.
	/// </summary>
	private Vector3 posicionInicio(int tipo, int i){
		
		Vector3		salida;
		
		salida.x = centropista.transform.position.x;
		salida.y = centropista.transform.position.y;
		salida.z = centropista.transform.position.z;
		
		
		if (tipo == 0){
			salida.x = centropista.transform.position.x + Mathf.Cos(i*25*Mathf.Deg2Rad)*4;
			salida.y = centropista.transform.position.y;
			salida.z = centropista.transform.position.z + Mathf.Sin(i*25*Mathf.Deg2Rad)*4;
		}		
		
		if (tipo == 1){
			salida.x = centropista.transform.position.x - i*0.5f + Mathf.Cos(i*25*Mathf.Deg2Rad)*4;
			salida.y = centropista.transform.position.y;
			salida.z = centropista.transform.position.z + i*0.5f + Mathf.Sin(i*25*Mathf.Deg2Rad)*4;
		}		
		
		if (tipo == 2){
			salida.x = centropista.transform.position.x + (i-6)*0.75f;
			salida.y = centropista.transform.position.y;
			salida.z = centropista.transform.position.z - (i-6)*0.75f;
		}			
	
		
		if (tipo == 3){
			salida.x = centropista.transform.position.x + Mathf.Cos(i*35*Mathf.Deg2Rad)*5;
			salida.y = centropista.transform.position.y;
			salida.z = centropista.transform.position.z + Mathf.Sin(i*35*Mathf.Deg2Rad)*5;
		}			
		
		if (tipo == 4){
			salida.x = centropista.transform.position.x + Mathf.Cos(i*35*Mathf.Deg2Rad)*5;
			salida.y = centropista.transform.position.y;
			// x follows the 35° circle while z steps along a straight line.
			salida.z = centropista.transform.position.z - (i-6)*0.75f;
		}			
		
		if (tipo == 5){
			// Slots 0..5 form a row at z+2 with x from -4.5 to -0.75; slots 6..12 form a column at
			// x+2 with z from 0 to -4.5.
			if (i < 6){
				salida.x = centropista.transform.position.x + (i-6)*0.75f;
				salida.y = centropista.transform.position.y;
				salida.z = centropista.transform.position.z + 2;
			}else{
				salida.x = centropista.transform.position.x + 2;
				salida.y = centropista.transform.position.y;
				salida.z = centropista.transform.position.z - (i-6)*0.75f;
			}
		}	
		
		if (tipo == 6){
			// The integer Range gives an x offset from -1 to 4, chosen at random per marble; z
			// runs from -6 to +6 one unit apart.
			salida.x = centropista.transform.position.x + Random.Range(0,6) - 1;
			salida.y = centropista.transform.position.y;
			salida.z = centropista.transform.position.z + i - 6;
		}
		
		if (tipo == 7){
			// Straight line along x from -6 to +6.
			salida.x = centropista.transform.position.x + i - 6;
			salida.y = centropista.transform.position.y;
			salida.z = centropista.transform.position.z;
		}
		
		return salida;
		
	}
	
	/// <summary>
	/// Stores bola for whichever side is playing; addGanadas and FixedUpdate read the stored value
	/// as an item id.
	/// </summary>
	public void marcarGanada (int bola){
		
		if (humanPlayer){
			ganadasplayer[indpl] = bola;
			indpl++;
		}else{
			ganadasia[india] = bola;
			india++;
		}
	}
	
	/// <summary>
	/// After one second, puts shooter 999 or 998 back on the start point and zeroes both
	/// velocities; any other code does nothing.
	/// </summary>
	public IEnumerator goInicio(int i){
	
		yield return new WaitForSeconds(1f);
		
		float		x;
		float		y;
		float		z;
		
		x=puntosalida.transform.position.x;
		y=puntosalida.transform.position.y;
		z=puntosalida.transform.position.z;
		 
		if (i==999){
			playerMarble.transform.position = new Vector3(x,y,z);
			playerMarble.rigidbody.velocity = Vector3.zero;
			playerMarble.rigidbody.angularVelocity = Vector3.zero;
		}
		
		if (i==998){
			iaMarble.transform.position = new Vector3(x,y,z);
			iaMarble.rigidbody.velocity = Vector3.zero;
			iaMarble.rigidbody.angularVelocity = Vector3.zero;
			
		}
	
	
	}
	/// <summary>
	/// Ends a turn. Power-ups are cleared while humanPlayer still names the outgoing side, so
	/// desactivarCannon restores that shooter's mass and removes its trail.
	/// </summary>
	public IEnumerator changePlayer(){
		
		desactivarForcefield();
		desactivarCannon();
		desactivarBomb();
		desactivarNinja();
		desactivarHammer();
		
		carta1.GetComponent<UISprite>().changeColor(1);
		carta1.SetActiveRecursively(false);
		
		carta2.GetComponent<UISprite>().changeColor(1);
		carta2.SetActiveRecursively(false);
		
		carta3.GetComponent<UISprite>().changeColor(1);
		carta3.SetActiveRecursively(false);
		
		carta4.GetComponent<UISprite>().changeColor(1);
		carta4.SetActiveRecursively(false);
		
		carta5.GetComponent<UISprite>().changeColor(1);
		carta5.SetActiveRecursively(false);
		
		// Polls once per frame until every marble is asleep.
		while (!marblesParadas()){
			yield return null;
		}
		
		Vector3		posbola;
		
		if (humanPlayer){
			bolasSacadas = 0;
			// The outgoing shooter's position is read before goInicio moves it, so the camera
			// travels from where the shot ended.
			posbola = playerMarble.transform.position;
			Camera.main.GetComponent<Orbit>().cameraReady = false;
			StartCoroutine(goInicio(999));
			// humanPlayer flips before activarIA and activarPlayer run, so their power-up resets
			// apply to the incoming side.
			humanPlayer = false;
			activarIA();
			Camera.main.GetComponent<Orbit>().moverCameraNuevaPosicion(posbola);
			
		}else{
			bolasSacadas = 0;
			posbola = iaMarble.transform.position;
			Camera.main.GetComponent<Orbit>().cameraReady = false;
			StartCoroutine(goInicio(998));
			humanPlayer = true;
			activarPlayer();
			Camera.main.GetComponent<Orbit>().moverCameraNuevaPosicion(posbola);
		}
		
	}
	
	/// <summary>
	/// Shows the player shooter and its shadow, hides the AI shooter, points the camera at the
	/// player, and sets objetivo to 997.
	/// </summary>
	public void activarPlayer(){
			
			playerMarble.GetComponent<GestorSombra>().Sombra.active = true;
			
			playerMarble.SetActiveRecursively(true);
			
			iaMarble.GetComponent<GestorSombra>().Sombra.active = false;
			
			iaMarble.SetActiveRecursively(false);
			
			Camera.main.GetComponent<Orbit>().setTarget(playerMarble.transform);
			Camera.main.GetComponent<Orbit>().setMarblepp(playerMarble.rigidbody);
			
			objetivo = 997;
			
			desactivarForcefield();
			desactivarCannon();
			desactivarBomb();
			desactivarNinja();
			desactivarHammer();
	}
	
	/// <summary>
	/// Mirror of activarPlayer. It also chooses the AI's target at once, using the nearest active
	/// ring marble to the AI shooter, or -1 if none is active.
	/// </summary>
	public void activarIA(){
			
			playerMarble.GetComponent<GestorSombra>().Sombra.active = false;

			playerMarble.SetActiveRecursively(false);
			
			iaMarble.GetComponent<GestorSombra>().Sombra.active = true;

			iaMarble.SetActiveRecursively(true);
			
			Camera.main.GetComponent<Orbit>().setTarget(iaMarble.transform);
			Camera.main.GetComponent<Orbit>().setMarblepp(iaMarble.rigidbody);
			
			objetivo = masCercanaIA(998);
			
			desactivarForcefield();
			desactivarCannon();
			desactivarBomb();
			desactivarNinja();
			desactivarHammer();
	}
	
	public void activarForcefield(){
		
		forcefield = true;
	    GOforcefield.active = true;
	}
	
	public void desactivarForcefield(){
		
		// GOforcefield is only touched when the flag is set.
		if (forcefield){
			forcefield = false;
	    	GOforcefield.active = false;
		}
	}
	
	/// <summary>
	/// Mass 50 and a trail on the current shooter. ForceMode.VelocityChange ignores mass, so the
	/// extra mass matters in collisions, not in the shot itself; desactivarCannon sets mass back to
	/// 0.1.
	/// </summary>
	public void activarCannon(){
		cannon = true;
		if (humanPlayer){
			playerMarble.rigidbody.mass = 50;
			playerMarble.AddComponent<TrailRenderer>();
			playerMarble.GetComponent<TrailRenderer>().castShadows = false;
			playerMarble.GetComponent<TrailRenderer>().receiveShadows = false;
			playerMarble.GetComponent<TrailRenderer>().material = mattrailcannon;
			playerMarble.GetComponent<TrailRenderer>().time = 0.2f;
			playerMarble.GetComponent<TrailRenderer>().startWidth = 0.7f;
			playerMarble.GetComponent<TrailRenderer>().endWidth = 0.1f;
				
		}else{
			iaMarble.rigidbody.mass = 50;
			iaMarble.AddComponent<TrailRenderer>();
			iaMarble.GetComponent<TrailRenderer>().castShadows = false;
			iaMarble.GetComponent<TrailRenderer>().receiveShadows = false;
			iaMarble.GetComponent<TrailRenderer>().material = mattrailcannon;
			iaMarble.GetComponent<TrailRenderer>().time = 0.2f;
			iaMarble.GetComponent<TrailRenderer>().startWidth = 0.7f;
			iaMarble.GetComponent<TrailRenderer>().endWidth = 0.1f;
		}
	}
	
	public void desactivarCannon(){
		
		cannon = false;
		
		if (humanPlayer){
			playerMarble.rigidbody.mass = 0.1f;
			Destroy(playerMarble.GetComponent<TrailRenderer>());
			
		}else{
			iaMarble.rigidbody.mass = 0.1f;
			Destroy(iaMarble.GetComponent<TrailRenderer>());
		}
	}

	/// <summary>
	/// Bomb, ninja and hammer are plain flags here: ninja is read by the fire methods, and all
	/// three drive the card display in FixedUpdate.
	/// </summary>
	public void activarBomb(){
		bomb = true;
	}
	
	public void desactivarBomb(){
		bomb = false;
	}
	
	
	public void activarNinja(){
		ninja = true;
	}
	
	public void desactivarNinja(){
		ninja = false;
	}
	
	public void activarHammer(){
		hammer = true;
	}
	
	public void desactivarHammer(){
		hammer = false;
	}
	
	
	/// <summary>
	/// Marks slot number as out of play; the GameObject is not destroyed here.
	/// </summary>
	public void borrarMarble(int number){
		activasMarbles[number] = false;	
		
	}
	
	/// <summary>
	/// True only when every active ring marble and each active shooter has a sleeping rigidbody.
	/// The ring loop stops at the first awake marble, and inactive slots are skipped.
	/// </summary>
	public bool marblesParadas(){
		bool	salida = true;
		
		for(int i=0; i<totalMarbles; i++){
			if (activasMarbles[i]){
				if (!arrayMarbles[i].rigidbody.IsSleeping()){
					salida = false;
					break;
				}
			}
		}
		if (salida && playerMarble.active && !playerMarble.rigidbody.IsSleeping()){
			salida = false;
		}
		if (salida && iaMarble.active && !iaMarble.rigidbody.IsSleeping()){
			salida = false;
		}
		return salida;
	}
	
	/// <summary>
	/// Linear scan over active ring marbles. nn 999 measures from the player shooter and any other
	/// value from the AI shooter. Distances of 99999 or more never win, and the result is -1 when
	/// no slot is active.
	/// </summary>
	public int masCercanaIA(int nn){
		
		int salida = -1;
		float distancia = 99999;
		float		d;
		
		for(int i=0; i<totalMarbles; i++){
			if (activasMarbles[i]){
				
				if (nn==999){
					d = Vector3.Distance(arrayMarbles[i].transform.position, playerMarble.transform.position);
				}else{
					d = Vector3.Distance(arrayMarbles[i].transform.position, iaMarble.transform.position);
				}
				
				if (d < distancia){
					salida = i;
					distancia = d;
				}
			}
		}
		
		return salida;
	}
	
	public void lookObjetivo(){
		
		// objetivo must be a slot index 0..12 here.
		if (activasMarbles[objetivo]){
			iaMarble.transform.LookAt(arrayMarbles[objetivo].transform);
		}
	}
	
	public Transform transformObjetivo(){
		
		// With no marble left (-1), as with 997, the camera looks at the track centre.
		if (objetivo == 997 || objetivo == -1){
			return centropista.transform;
		}else if (activasMarbles[objetivo]){
			return arrayMarbles[objetivo].transform;
		}else{
			return null;			
		}
		
	}
	
	/// <summary>
	/// Aims and fires the AI shooter at arrayMarbles[objetivo], so objetivo must be a valid slot.
	/// level starts at marblesOwned, becomes 101 once the player has more than 6 wins, and then
	/// gains 50 while the player leads.
	/// </summary>
	public void fireIA(){
		
		int		level = marblesOwned;
		
		int		ciclos;
		int		contplayer = 0;
		int		contia = 0;
		
		for(int i=0; i<totalMarbles; i++){
			if (ganadasplayer[i]!=-1){
				contplayer++;
			}
		}
		for(int i=0; i<totalMarbles; i++){
			if (ganadasia[i]!=-1){
				contia++;
			}
		}
		
		if (contplayer > 6){
			level = 101;	
		}
		
		if (contplayer - contia > 0){
			level = level + 50;
		}
		
		// Power-up chance is 1 in ciclos. Example: 21 owned gives 80/5+3 = 19, so 1 in 19; 101
		// owned gives 3, so 1 in 3.
		ciclos = (101-marblesOwned)/5 + 3;
		
		if (Random.Range(0,ciclos) == 0){
			int		ra = Random.Range(0,5);
			
			if ( ra == 0 ){ activarForcefield();}
			if ( ra == 1 ){ activarCannon();}
			if ( ra == 2 ){ activarBomb();}
			if ( ra == 3 ){ activarNinja();}
			if ( ra == 4 ){ activarHammer();}
		}
		
		
		bolasSacadas = 0;
		
		// A temporary transform at the AI shooter turned toward the target supplies the aim
		// direction and is then destroyed.
		Transform t = (new GameObject()).transform;
		t.position = iaMarble.transform.position;
		t.LookAt(arrayMarbles[objetivo].transform);
		
		Vector3		forward = t.forward;
		Destroy(t.gameObject);
		
		float 	distanciaIa = Vector3.Distance(arrayMarbles[objetivo].transform.position, iaMarble.transform.position);
		
		// Grows as the target nears the centre, so central targets get a harder shot.
		float	distanciaCentro = radio - Vector3.Distance(arrayMarbles[objetivo].transform.position, centropista.transform.position);
		
		int 	fn = 0;
		
		// The ranges overlap and mix level with marblesOwned, so the last matching line wins, and
		// fn stays 0 if none match. Example: 40 owned with the player leading gives level 90; both
		// the ±3 and ±2 lines match, and fn ends in -2..2.
		if (level <= 10){ fn = Random.Range(-5, 6); }			
		if (level >= 11 && marblesOwned <= 30){ fn = Random.Range(-4, 5); }
		if (level >= 31 && marblesOwned <= 60){ fn = Random.Range(-3, 4); }
		if (level >= 61 && marblesOwned <= 90){ fn = Random.Range(-2, 3); }
		if (level >= 91){ fn = Random.Range(-1, 2); }
		

		float 	resultado = distanciaIa + distanciaCentro + fn;
		
		float	f = 3;
		
		// The same three speeds as firePlayer's tam 1..3. Example: distanciaIa 6, distanciaCentro
		// 3 and fn -2 give 7, so f=4.
		if (resultado < 8){ f = 4;} 
		else if (resultado < 16){ f = 5.5f;} 
		else { f = 7;}
		
		if (cannon){
			f = 5000;
		}
		
		float dx = 0;
		float dz = 0;
		
		// Aim noise added to the flattened direction before normalising; the float Range includes
		// both ends, and level 91 or more gives ±0.04.
		if (level <= 10){ dx = Random.Range(-0.08f, 0.08f); }			
		if (level >= 11 && level <= 30){ dx = Random.Range(-0.07f, 0.07f); }
		if (level >= 31 && level <= 60){ dx = Random.Range(-0.06f, 0.06f); }
		if (level >= 61 && level <= 90){ dx = Random.Range(-0.05f, 0.05f); }
		if (level >= 91){ dx = Random.Range(-0.04f, 0.04f); }
		
		if (level <= 10){ dz = Random.Range(-0.08f, 0.08f); }			
		if (level >= 11 && level <= 30){ dz = Random.Range(-0.07f, 0.07f); }
		if (level >= 31 && level <= 60){ dz = Random.Range(-0.06f, 0.06f); }
		if (level >= 61 && level <= 90){ dz = Random.Range(-0.05f, 0.05f); }
		if (level >= 91){ dz = Random.Range(-0.04f, 0.04f); }
		
		
		// y is zeroed so the shot stays horizontal.
		forward.y = 0;
		forward.x = forward.x + dx;
		forward.z = forward.z + dz;
		
		iaMarble.rigidbody.AddForce(forward.normalized * f, ForceMode.VelocityChange);
		
		
		// Two ninja marbles appear one unit to either side, perpendicular to the camera's forward,
		// get the same velocity change, and are destroyed after 2 seconds.
		if (ninja){
			GameObject		d;
			d = (GameObject) Instantiate(ninjamarble, iaMarble.transform.position, Quaternion.identity);
			Vector3			right = Vector3.Cross(Camera.main.transform.forward, Vector3.up);
			d.transform.Translate(right * 1);
			d.rigidbody.AddForce(forward.normalized * f, ForceMode.VelocityChange);
			d.rigidbody.WakeUp();
			
			Destroy(d, 2);
			
			GameObject		i;
			i = (GameObject) Instantiate(ninjamarble, iaMarble.transform.position, Quaternion.identity);
			Vector3			left = Vector3.Cross(Vector3.up, Camera.main.transform.forward);
			i.transform.Translate(left * 1);
			i.rigidbody.AddForce(forward.normalized * f, ForceMode.VelocityChange);
			i.rigidbody.WakeUp();
			
			Destroy(i, 2);
			
		}
		
		iaMarble.rigidbody.WakeUp();
		contFired = 1;
		
		// Cards are hidden after the shot; FixedUpdate shows them again according to stock and
		// active flags.
		carta1.GetComponent<UISprite>().changeColor(1);
		carta1.SetActiveRecursively(false);
		
		carta2.GetComponent<UISprite>().changeColor(1);
		carta2.SetActiveRecursively(false);
		
		carta3.GetComponent<UISprite>().changeColor(1);
		carta3.SetActiveRecursively(false);
		
		carta4.GetComponent<UISprite>().changeColor(1);
		carta4.SetActiveRecursively(false);
		
		carta5.GetComponent<UISprite>().changeColor(1);
		carta5.SetActiveRecursively(false);
			
	}
	
	/// <summary>
	/// Does nothing unless every marble is asleep. tam 1, 2 and 3 give speeds 4, 5.5 and 7; any
	/// other tam leaves a zero-speed shot unless cannon is on.
	/// </summary>
	public void firePlayer(int tam){
		
		if (marblesParadas()){
			bolasSacadas = 0;
			
			float 		fcharge = 0;
			
			if (tam == 1){ fcharge = 4;}
			if (tam == 2){ fcharge = 5.5f;}
			if (tam == 3){ fcharge = 7;}
			
			if (cannon){
				fcharge = 5000;
			}
			
			Vector3		forward = Camera.main.transform.forward;
			
			// ±0.02 of noise is added before y is zeroed and the vector normalised.
			float		dx = Random.Range(-0.02f, 0.02f);
			float		dz = Random.Range(-0.02f, 0.02f);
			
			forward.x = forward.x + dx;
			forward.z = forward.z + dz;
			forward.y = 0;
			
			playerMarble.rigidbody.AddForce(forward.normalized * fcharge, ForceMode.VelocityChange);
			
			playerMarble.rigidbody.WakeUp();
			contFired = 1;
			
			if (ninja){
				GameObject		d;
				d = (GameObject) Instantiate(ninjamarble, playerMarble.transform.position, Quaternion.identity);
				Vector3			right = Vector3.Cross(Camera.main.transform.forward, Vector3.up);
				d.transform.Translate(right * 1);
				d.rigidbody.AddForce(forward.normalized * fcharge, ForceMode.VelocityChange);
				d.rigidbody.WakeUp();
				
				Destroy(d, 2);
				
				GameObject		i;
				i = (GameObject) Instantiate(ninjamarble, playerMarble.transform.position, Quaternion.identity);
				Vector3			left = Vector3.Cross(Vector3.up, Camera.main.transform.forward);
				i.transform.Translate(left * 1);
				i.rigidbody.AddForce(forward.normalized * fcharge, ForceMode.VelocityChange);
				i.rigidbody.WakeUp();
				
				Destroy(i, 2);
			}
			
			carta1.GetComponent<UISprite>().changeColor(1);
			carta1.SetActiveRecursively(false);
			
			carta2.GetComponent<UISprite>().changeColor(1);
			carta2.SetActiveRecursively(false);
			
			carta3.GetComponent<UISprite>().changeColor(1);
			carta3.SetActiveRecursively(false);
			
			carta4.GetComponent<UISprite>().changeColor(1);
			carta4.SetActiveRecursively(false);
			
			carta5.GetComponent<UISprite>().changeColor(1);
			carta5.SetActiveRecursively(false);
		
		}
		
	}
	
	/// <summary>
	/// True when no ring marble is still in play.
	/// </summary>
	public bool todasDesactivadas(){
		bool		salida = true;
		
		for(int i=0; i<totalMarbles; i++){
			if (activasMarbles[i]){
				salida = false;
				break;
			}
		}
		
		return salida;
	}
	
	/// <summary>
	/// The player wins only with strictly more marbles than the AI; a tie counts as a loss.
	/// </summary>
	public bool playerGanador(){

		int 	cantPlayer = 0;
		int		cantIa = 0;
		
		for(int i=0; i<totalMarbles; i++){
			if (ganadasplayer[i]!=-1){
				cantPlayer++;
			}
		}
		
		for(int i=0; i<totalMarbles; i++){
			if (ganadasia[i]!=-1){
				cantIa++;
			}
		}
		
		if (cantPlayer>cantIa){return true;}
		
		return false;
	}
	
	/// <summary>
	/// On a win it shows mensawon, grants the won marbles and, when Init.venta is set, adds 10
	/// coins plus 5 per won marble (7 wins give 45). In every case it waits 5 seconds and then
	/// loads the "menu" scene.
	/// </summary>
	private IEnumerator mensajeFinal(){
		
		if (!mensajeactivo){
			mensajeactivo = true;
			
			if (playerGanador()){
				Instantiate(mensawon, new Vector3(0.25f, 0.11f, 0), Quaternion.identity);
				addGanadas();
				if (Init.venta){
					int		money = 10;
					
					for (int i=0; i<totalMarbles; i++){
						if (ganadasplayer[i] != -1){ 
							money = money + 5;
						}
					}
					
					buypowerups.sumaCoins(money);
				}
			}else{
				Instantiate(mensalose, new Vector3(0.25f, 0.11f, 0), Quaternion.identity);
			}
		}
		
		yield return new WaitForSeconds(5);
		
		Application.LoadLevel("menu");
		
		yield return null;
	}

	/// <summary>
	/// Marks every won item id as owned, then saves and reloads through Init.
	/// </summary>
	private void addGanadas(){
		for (int i=0; i<totalMarbles; i++){
			if (ganadasplayer[i] != -1){ 
 				if (Init.owned[ganadasplayer[i]] == false){
					Init.owned[ganadasplayer[i]] = true;
				}
			}
		}
		Init.grabaOwned();
		Init.recargaItemsFile();

	}

	/// <summary>
	/// Runs every physics step: UI refresh, sleeping fallen marbles, match-end check and the AI's
	/// turn.
	/// </summary>
	void FixedUpdate(){
		
		// Win slot k lights icon k+1 (ganada or perdida), with its sprite chosen through
		// Init.orden for the stored item id.
		for(int i=0; i<totalMarbles; i++){
			if (ganadasplayer[i]!=-1){
				if (i == 0){ 
					ganada1.active = true;
					ganada1.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 1){ 
					ganada2.active = true;
					ganada2.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 2){ 
					ganada3.active = true;
					ganada3.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 3){ 
					ganada4.active = true;
					ganada4.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 4){ 
					ganada5.active = true;
					ganada5.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 5){ 
					ganada6.active = true;
					ganada6.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 6){ 
					ganada7.active = true;
					ganada7.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 7){ 
					ganada8.active = true;
					ganada8.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 8){ 
					ganada9.active = true;
					ganada9.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 9){ 
					ganada10.active = true;
					ganada10.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 10){ 
					ganada11.active = true;
					ganada11.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 11){ 
					ganada12.active = true;
					ganada12.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
				if (i == 12){ 
					ganada13.active = true;
					ganada13.GetComponent<UISprite>().changeSprite(Init.orden[ganadasplayer[i]]);
				}
			}
			if (ganadasia[i]!=-1){
				if (i == 0){ 
					perdida1.active = true;
					perdida1.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 1){ 
					perdida2.active = true;
					perdida2.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 2){ 
					perdida3.active = true;
					perdida3.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 3){ 
					perdida4.active = true;
					perdida4.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 4){ 
					perdida5.active = true;
					perdida5.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 5){ 
					perdida6.active = true;
					perdida6.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 6){ 
					perdida7.active = true;
					perdida7.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 7){ 
					perdida8.active = true;
					perdida8.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 8){ 
					perdida9.active = true;
					perdida9.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 9){ 
					perdida10.active = true;
					perdida10.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 10){ 
					perdida11.active = true;
					perdida11.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 11){ 
					perdida12.active = true;
					perdida12.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
				if (i == 12){ 
					perdida13.active = true;
					perdida13.GetComponent<UISprite>().changeSprite(Init.orden[ganadasia[i]]);
				}
			}
		}
		
		// Cards are hidden, then shown again. Card 1 is cannon, 2 forcefield, 3 bomb, 4 ninja and
		// 5 hammer. On the human's turn a card shows when buypowerups has stock for it or it is
		// active; on the AI's turn it shows only when active.
		carta1.active = false;
		carta2.active = false;
		carta3.active = false;
		carta4.active = false;
		carta5.active = false;
		
		if (humanPlayer){
		
			if (buypowerups.powerup[0] > 0 || cannon){ carta1.active = true; }
			if (buypowerups.powerup[1] > 0 || forcefield){ carta2.active = true; }
			if (buypowerups.powerup[2] > 0 || bomb){ carta3.active = true; }
			if (buypowerups.powerup[3] > 0 || ninja){ carta4.active = true; }
			if (buypowerups.powerup[4] > 0 || hammer){ carta5.active = true; }

		}else{
		
			if (cannon){ carta1.active = true; }
			if (forcefield){ carta2.active = true; }
			if (bomb){ carta3.active = true; }
			if (ninja){ carta4.active = true; }
			if (hammer){ carta5.active = true;}

		}
		
		// A shooter or ring marble below y = -1 has left the table. Putting it to sleep lets
		// marblesParadas report still.
		if (iaMarble.transform.position.y < -1){
			iaMarble.rigidbody.Sleep();
		}
		
		if (playerMarble.transform.position.y < -1){
			playerMarble.rigidbody.Sleep();
		}
		
		for(int i=0; i<totalMarbles; i++){
			if (activasMarbles[i]){
				if (arrayMarbles[i].transform.position.y < -1){
					arrayMarbles[i].rigidbody.Sleep();
				}
			}
		}
		
		// mensajeactivo stops a second end coroutine from starting on later steps.
		if (todasDesactivadas() && !mensajeactivo){
			StartCoroutine(mensajeFinal());
		}

		// AI turn loop. When all is still and there is no target, power-ups are cleared and a
		// target is picked. getOtroObjetivo sets objetivo before its first yield, so the fire
		// check below can pass in the same step. Resetting objetivo to -1 after firing makes the
		// AI wait for stillness and pick again.
		if (!todasDesactivadas()){
			if (!humanPlayer){
				
				if (objetivo == -1 && marblesParadas()){
					desactivarForcefield();
					desactivarCannon();
					desactivarBomb();
					desactivarNinja();
					desactivarHammer();
					StartCoroutine(getOtroObjetivo(998));
				}
		
				if (objetivo != -1 && marblesParadas() && Camera.main.GetComponent<Orbit>().cameraReady){
					fireIA();
					objetivo = -1;
				}
			}
			
	
		}
		
	}
	
	
	/// <summary>
	/// Picks the nearest active ring marble to shooter nn and turns the AI shooter toward it; the
	/// one-second wait delays nothing in the caller.
	/// </summary>
	public IEnumerator getOtroObjetivo(int nn){
		objetivo = masCercanaIA(nn);
		lookObjetivo();
		yield return new WaitForSeconds(1);
	}
}
