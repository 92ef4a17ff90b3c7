/*
 * Drives the main menu by switching between the start, levels, options and quit panels and by
 * reading and writing saved preferences. Start uses the saved values to mute audio, disable the
 * button of the saved control scheme and unlock level buttons, while the public handlers write new
 * values back. The PlayerPrefs keys "UI", "Sound" and "Music" are the shared state: handlers write
 * them and Update reads them every frame to keep the option icons and control buttons in step.
 * Update also maps Escape to stepping back one panel, or to opening the quit panel from the start
 * menu, and shows the back button only while the levels or options panel is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class menuScript : MonoBehaviour
{
	/// <summary>
	/// Static, so the panel assigned in Start can be reached without a menuScript instance; it
	/// stays null until Start runs.
	/// </summary>
	public static GameObject loadingPanel = null;
	public Button play;
	public Button options;
	public Button more;
	public Button share;

	Button backbtn;

	public GameObject back;
	public GameObject steering;
	public GameObject LRArrows;
	public GameObject accelerometer;
	public GameObject loading;
	public GameObject optionMenu;
	public GameObject startMenu;
	public GameObject levelsMenu;
	public GameObject quitMenu;
	public GameObject clickSound;

	int lastLevel;
	int newLevel;
	int levelReached;
	bool passed;
	float rewardsReached;
	public static bool sound;

	void Start ()
	{
        AdsManager.Instance.ShowBannerAtBottom();
		loadingPanel = loading;
		loadingPanel.SetActive (false);
		back.SetActive (false);
		play = play.GetComponent<Button> ();
		options = options.GetComponent<Button> ();
		more = more.GetComponent<Button> ();
		share = share.GetComponent<Button> ();

		backbtn = back.GetComponent<Button> ();

		// A missing key reads as 0, so a fresh install unlocks no extra level buttons.
		levelReached = PlayerPrefs.GetInt ("SavedLevel");

		// UI holds 0, 1 or 2, and the button for the saved scheme is the one made
		// non-interactable; any other value leaves the buttons as set in the scene.
		if (PlayerPrefs.GetInt ("UI") == 0) {
			accelerometer.GetComponent<Button> ().interactable = true;
			LRArrows.GetComponent<Button> ().interactable = false;
			steering.GetComponent<Button> ().interactable = true;
		} else if (PlayerPrefs.GetInt ("UI") == 1) {
			accelerometer.GetComponent<Button> ().interactable = false;
			LRArrows.GetComponent<Button> ().interactable = true;
			steering.GetComponent<Button> ().interactable = true;
		} else if (PlayerPrefs.GetInt ("UI") == 2) {
			accelerometer.GetComponent<Button> ().interactable = true;
			LRArrows.GetComponent<Button> ().interactable = true;
			steering.GetComponent<Button> ().interactable = false;
		}

		// Music and Sound use 1 for muted and 2 for on; an unset key (0) leaves the audio as it
		// is.
		if (PlayerPrefs.GetInt ("Music") == 1) {
			GameObject.Find ("BGMusic").GetComponent<AudioSource> ().mute = true;
		}

		if (PlayerPrefs.GetInt ("Sound") == 1) {
			clickSound.GetComponent<AudioSource> ().mute = true;
		}

		// Each threshold unlocks one more button: a SavedLevel of 3 makes Level2, Level3 and
		// Level4 interactable, and 9 or more unlocks everything up to Level10.
		if (levelReached >= 1) {
			levelsMenu.transform.Find ("Level/Level2Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 2) {
			levelsMenu.transform.Find ("Level/Level3Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 3) {
			levelsMenu.transform.Find ("Level/Level4Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 4) {
			levelsMenu.transform.Find ("Level/Level5Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 5) {
			levelsMenu.transform.Find ("Level/Level6Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 6) {
			levelsMenu.transform.Find ("Level/Level7Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 7) {
			levelsMenu.transform.Find ("Level/Level8Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 8) {
			levelsMenu.transform.Find ("Level/Level9Image").GetComponent<Button> ().interactable = true;
		}
		if (levelReached >= 9) {
			levelsMenu.transform.Find ("Level/Level10Image").GetComponent<Button> ().interactable = true;
		}
		
	}

	public void Quit () {
		Application.Quit ();
	}

	public void QuitNO () {
		quitMenu.SetActive (false);
		startMenu.SetActive (true);
	}

	public void Play () {
		startMenu.SetActive (false);
		levelsMenu.SetActive (true);
		backbtn.enabled = true;
	}

	public void Options () {
        AdsManager.Instance.ShowUnityAdmobHeyzap();
		startMenu.SetActive (false);
		optionMenu.SetActive (true);

		// Child 0 of Sound and Music is the muted icon and child 1 the playing icon; only one
		// child is turned on here, and Update sets both of them every frame.
		if (clickSound.GetComponent<AudioSource> ().mute) {
			optionMenu.transform.Find ("Sound").GetChild (0).gameObject.SetActive (true);
		} else {
			optionMenu.transform.Find ("Sound").GetChild (1).gameObject.SetActive (true);
		}

		if (GameObject.Find ("BGMusic").GetComponent<AudioSource>().mute) {
			optionMenu.transform.Find ("Music").GetChild (0).gameObject.SetActive (true);
		} else {
			optionMenu.transform.Find ("Music").GetChild (1).gameObject.SetActive (true);
		}
		
		// Re-enables the back Button component; its GameObject is shown by Update once this panel
		// is active.
		backbtn.enabled = true;
	}

	public void LRButtons () {
		// Each control choice only stores the scheme number; Update disables the matching button
		// on the next frame.
		PlayerPrefs.SetInt ("UI", 0);
	}

	public void Accelerometer () {
		PlayerPrefs.SetInt ("UI", 1);
	}

	public void Steering () {
		PlayerPrefs.SetInt ("UI", 2);
	}

	public void SoundOn () {
		// Stores 2 so Start and Update treat sound as on; sound is public static, so it can be
		// read without an instance.
		sound = true;
		clickSound.GetComponent<AudioSource> ().mute = false;
		PlayerPrefs.SetInt ("Sound", 2);
		optionMenu.transform.Find ("Sound").GetChild (1).gameObject.SetActive (true);
		optionMenu.transform.Find ("Sound").GetChild (0).gameObject.SetActive (false);
	}

	public void SoundOff () {
		sound = false;
		PlayerPrefs.SetInt ("Sound", 1);
		clickSound.GetComponent<AudioSource> ().mute = true;
		optionMenu.transform.Find ("Sound").GetChild (1).gameObject.SetActive (false);
		optionMenu.transform.Find ("Sound").GetChild (0).gameObject.SetActive (true);
	}

	public void MusicOn () {
		// Uses the same 1/2 scheme as sound, applied to the AudioSource on the object named
		// BGMusic, which must exist in the scene or Find returns null.
		PlayerPrefs.SetInt ("Music", 2);
		GameObject.Find ("BGMusic").GetComponent<AudioSource>().mute = false;
		optionMenu.transform.Find ("Music").GetChild (1).gameObject.SetActive (true);
		optionMenu.transform.Find ("Music").GetChild (0).gameObject.SetActive (false);
	}

	public void MusicOff () {
		PlayerPrefs.SetInt ("Music", 1);
		GameObject.Find ("BGMusic").GetComponent<AudioSource>().mute = true;
		optionMenu.transform.Find ("Music").GetChild (1).gameObject.SetActive (false);
		optionMenu.transform.Find ("Music").GetChild (0).gameObject.SetActive (true);
	}

	/// <summary>
	/// The options panel is checked first; if neither panel is open, nothing changes.
	/// </summary>
	public void Back () {
		if (optionMenu.activeInHierarchy) {
			optionMenu.SetActive (false);
			startMenu.SetActive (true);
		} else if(levelsMenu.activeInHierarchy) {
			levelsMenu.SetActive (false);
			startMenu.SetActive (true);
		}
	}

	public void More () {
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
	}
	
	public void Share () {
		SocialNetworks.ShareURL ("Cops Escape 3d: Police Car Chase Racing", "https://play.google.com/store/apps/details?id=com.samplestudio.cops.escape.police.car");
	}

	/// <summary>
	/// Shows the static loading panel for delay seconds, then hides it; it must be run through
	/// StartCoroutine for the wait to happen.
	/// </summary>
	IEnumerator ShowLoading (float delay) {
		loadingPanel.SetActive (true);
		yield return new WaitForSeconds (delay);
		loadingPanel.SetActive (false);
	}

	void Update () {

		// The music icons follow the live mute state rather than the stored preference, so they
		// match even before any value is saved.
		if (!GameObject.Find ("BGMusic").GetComponent<AudioSource>().mute ) {
			optionMenu.transform.Find ("Music").GetChild (0).gameObject.SetActive (false);
			optionMenu.transform.Find ("Music").GetChild (1).gameObject.SetActive (true);
		} else if (GameObject.Find ("BGMusic").GetComponent<AudioSource>().mute ) {
			optionMenu.transform.Find ("Music").GetChild (0).gameObject.SetActive (true);
			optionMenu.transform.Find ("Music").GetChild (1).gameObject.SetActive (false);
		}

		// The sound icons follow the stored preference instead; while the key is unset, neither
		// branch runs and the icons keep their current state.
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			optionMenu.transform.Find ("Sound").GetChild (0).gameObject.SetActive (true);
			optionMenu.transform.Find ("Sound").GetChild (1).gameObject.SetActive (false);
		} else if (PlayerPrefs.GetInt ("Sound") == 2) {
			optionMenu.transform.Find ("Sound").GetChild (0).gameObject.SetActive (false);
			optionMenu.transform.Find ("Sound").GetChild (1).gameObject.SetActive (true);
		}

		if (PlayerPrefs.GetInt ("UI") == 0) {
			accelerometer.GetComponent<Button> ().interactable = true;
			LRArrows.GetComponent<Button> ().interactable = false;
			steering.GetComponent<Button> ().interactable = true;
		} else if (PlayerPrefs.GetInt ("UI") == 1) {
			accelerometer.GetComponent<Button> ().interactable = false;
			LRArrows.GetComponent<Button> ().interactable = true;
			steering.GetComponent<Button> ().interactable = true;
		} else if (PlayerPrefs.GetInt ("UI") == 2) {
			accelerometer.GetComponent<Button> ().interactable = true;
			LRArrows.GetComponent<Button> ().interactable = true;
			steering.GetComponent<Button> ().interactable = false;
		}

		// Escape closes the levels or options panel, or opens the quit panel from the start menu;
		// the ad call after the branches runs on every Escape press, whichever branch was taken.
		if (Input.GetKeyDown (KeyCode.Escape) ) {
			if (levelsMenu.activeInHierarchy) {
				levelsMenu.SetActive (false);
				startMenu.SetActive (true);
			} else if (optionMenu.activeInHierarchy) {
				optionMenu.SetActive (false);
				startMenu.SetActive (true);
			}  else if (startMenu.activeInHierarchy) {
				startMenu.SetActive (false);
				quitMenu.SetActive (true);
			}
            AdsManager.Instance.ShowUnityAdmobHeyzap();
		}

		// Runs after the Escape handling so the back button matches the panel chosen in this
		// frame; while levels or options is open, the start menu is forced off.
		if (levelsMenu.activeInHierarchy || optionMenu.activeInHierarchy) {
			startMenu.SetActive (false);
			back.SetActive (true);
		}
		
		if (startMenu.activeInHierarchy || quitMenu.activeInHierarchy) {
			back.SetActive (false);
		}

	}
}
