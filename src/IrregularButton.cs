/*
 * Makes the attached Image ignore clicks on pixels with alpha below 0.1, so only its opaque shape
 * responds.
 */
using UnityEngine;
using UnityEngine.UI;

public class IrregularButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Image image = this.GetComponent<Image>();
        image.alphaHitTestMinimumThreshold = 0.1f;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
