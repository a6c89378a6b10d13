/*
 * Attaching this component does nothing, because Start and Update are empty.
 */
using UnityEngine;

public class PlayerTest : MonoBehaviour {

	void Start () {
		
	}
	void Update () {
		
	}
}
