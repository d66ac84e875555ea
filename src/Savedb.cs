/*
 * Declares one private integer field and no methods.
 */
using UnityEngine;

public class Savedb : MonoBehaviour {

	int totalTipoMarbles;
}
