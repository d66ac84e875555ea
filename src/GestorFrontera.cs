/*
 * Decides what happens when a marble leaves this trigger: it passes the turn for numbers 999 and
 * 998, ignores 997 and otherwise scores the marble.
 */
using UnityEngine;

public class GestorFrontera : MonoBehaviour {

	public GestorMarbles gestor;
			
	void Awake(){
		gestor = GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles>();
	}
	/// <summary>
	/// Every exiting collider must carry marblesProps. A scored marble loses its shadow at once and
	/// is destroyed 2 seconds later.
	/// </summary>
	void OnTriggerExit(Collider other){
		int miNumero= other.gameObject.GetComponent<marblesProps>().number;
		int miId=other.gameObject.GetComponent<marblesProps> ().id;
		if (miNumero==999 || miNumero==998){
			gestor.contFired=0;
			StartCoroutine( gestor.changePlayer ());
		}else if (miNumero!=997){
			gestor.marcarGanada(miId);
			gestor.bolasSacadas=gestor.bolasSacadas+1;
			gestor.borrarMarble(miNumero);
			
			Destroy (other.gameObject.GetComponent<GestorSombra>().Sombra); 
			Destroy (other.gameObject,2);
		}

	}
}
