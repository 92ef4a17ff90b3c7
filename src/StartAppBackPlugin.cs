/*
 * Loads an ad at start, and quits on an Escape release unless StartAppWrapper.onBackPressed
 * returns true.
 */
using StartApp;
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {
	
	private void Start () {
		StartAppWrapper.loadAd();
	}
	
	private void Update () {
		if (Input.GetKeyUp(KeyCode.Escape) && !StartAppWrapper.onBackPressed(this.gameObject.name)) {
				exit();
		}
	}

	private void exit () {
		Application.Quit ();
	}
}
