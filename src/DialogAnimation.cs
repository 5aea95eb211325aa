/*
 * Each time the object is enabled, it resets to its local origin and slides in from one of four
 * sides, picked at random. exitAnimation slides it off-screen the same way and then turns it off.
 */
using UnityEngine;

public class DialogAnimation : MonoBehaviour {

	void OnEnable(){
		playAnimation ();
	}



	void playAnimation(){
		// The upper bound of the integer Range is exclusive, so the draw is 1 to 9999. Modulo 4
		// gives 0 to 3, and 0 falls to the last branch (8 % 4 = 0).
		int RandSelect = Random.Range (1, 10000) % 4;
		GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);
		if (RandSelect == 1) {
			iTween.MoveFrom (gameObject, iTween.Hash ("x", 0f, "time", 2f));
		} else if (RandSelect == 2) {
			iTween.MoveFrom (gameObject, iTween.Hash ("y", 0f, "time", 2f));
		} else if (RandSelect == 3) {
			iTween.MoveFrom (gameObject, iTween.Hash ("y", Screen.height, "time", 2f));
		} else {
			iTween.MoveFrom (gameObject, iTween.Hash ("x", Screen.width, "time", 2f));
		}
	}

	public void exitAnimation(){
		int RandSelect = Random.Range (1, 10000) % 4;
		if (RandSelect == 1) {
			iTween.MoveTo (gameObject, iTween.Hash ("x", Screen.width * 2, "time", 1.25f, "oncomplete", "hideObject"));
		} else if (RandSelect == 2) {
			iTween.MoveTo (gameObject, iTween.Hash ("y", -(Screen.height * 2), "time", 1.25f, "oncomplete", "hideObject"));
		} else if (RandSelect == 3) {
			iTween.MoveTo (gameObject, iTween.Hash ("y", (Screen.height * 2), "time", 1.25f, "oncomplete", "hideObject"));
		} else {
			iTween.MoveTo (gameObject, iTween.Hash ("x", -(Screen.width*2), "time", 1.25f, "oncomplete", "hideObject"));
		}
	}


	/// <summary>
	/// Each exit tween names this as its oncomplete callback, so it runs when the 1.25-second move
	/// ends.
	/// </summary>
	public void hideObject(){
		gameObject.SetActive (false);
	}
}
