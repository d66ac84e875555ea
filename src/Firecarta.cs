/*
 * Handles a click on one of five power-up cards: when the human player has the turn, the chosen
 * power-up is not already active and stock remains, it spends one card, switches that effect on in
 * GestorMarbles and updates the matching card sprite.
 */
using UnityEngine;

public class Firecarta : MonoBehaviour {
	/// <summary>
	/// Card number from 1 to 5; cual-1 indexes buypowerups.powerup, and any other value makes a
	/// click do nothing.
	/// </summary>
	public int cual;

	void OnClick () {
		if (GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().humanPlayer){
			// All five branches follow one pattern. For example, cual=3 with bomb false and
			// powerup[2]=2 calls gastaCarta(2), then activarBomb(), then updates carta3. The stock
			// and active-flag checks stop a second activation while one is running or when stock
			// is 0.
			if (cual==1 && !GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().cannon && buypowerups.powerup[cual-1]>0){
				buypowerups.gastaCarta(cual-1);
				GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().activarCannon();
				// Sets the card sprite under the Marcador anchor to colour mode 2 and activates it
				// with all its children, so the card reflects the spent power-up.
				GameObject.Find ("Marcador/Camera/Anchor/carta1").GetComponent<UISprite>().changeColor(2);
				GameObject.Find ("Marcador/Camera/Anchor/carta1").SetActiveRecursively(true);
			}
			if (cual==2 && !GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().forcefield && buypowerups.powerup[cual-1]>0){
				buypowerups.gastaCarta(cual-1);
				GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().activarForcefield();
				GameObject.Find ("Marcador/Camera/Anchor/carta2").GetComponent<UISprite>().changeColor(2);
				GameObject.Find ("Marcador/Camera/Anchor/carta2").SetActiveRecursively(true);
			}
			if (cual==3 && !GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().bomb && buypowerups.powerup[cual-1]>0){
				buypowerups.gastaCarta(cual-1);
				GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().activarBomb();
				GameObject.Find ("Marcador/Camera/Anchor/carta3").GetComponent<UISprite>().changeColor(2);
				GameObject.Find ("Marcador/Camera/Anchor/carta3").SetActiveRecursively(true);
			}
			if (cual==4 && !GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().ninja && buypowerups.powerup[cual-1]>0){
				buypowerups.gastaCarta(cual-1);
				GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().activarNinja();
				GameObject.Find ("Marcador/Camera/Anchor/carta4").GetComponent<UISprite>().changeColor(2);
				GameObject.Find ("Marcador/Camera/Anchor/carta4").SetActiveRecursively(true);
			}
			if (cual==5 && !GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().hammer && buypowerups.powerup[cual-1]>0){
				buypowerups.gastaCarta(cual-1);
				GameObject.Find ("GestorMarbles").GetComponent<GestorMarbles> ().activarHammer();
				GameObject.Find ("Marcador/Camera/Anchor/carta5").GetComponent<UISprite>().changeColor(2);
				GameObject.Find ("Marcador/Camera/Anchor/carta5").SetActiveRecursively(true);
			}
		}
	}
}
