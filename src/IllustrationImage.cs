/*
 * Holds one illustration frame's subtitle IDs and its image, which Start takes from the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class IllustrationImage : MonoBehaviour {
    public string[] m_subtitleId;
		public Image m_image;

		// Use this for initialization
		void Start () {
			m_image = this.GetComponent<Image> ();

        }
	}
