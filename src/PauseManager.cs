/*
 * Freezes the game at scene start behind an instruction panel, pauses on Escape or a call to
 * Pause, and resumes through BackResume. Pausing sets Time.timeScale to 0 and mutes the player
 * car's audio, and resuming restores both and brings the minimap back. Restart and Home reload the
 * current scene or scene 0 and show a loading panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour {
	public GameObject PauseMenu;
	public GameObject pausePanel;
	/// <summary>
	/// Static copy of loadingPanel, assigned in Start, so other code can reach it without a
	/// reference to this component.
	/// </summary>
	public static GameObject loading;
	public GameObject loadingPanel;
	public GameObject minimap;
	public GameObject instructionPanel;
    public GameObject player;
	private static bool sound;

	private AsyncOperation async;

  void Start() {
		loading = loadingPanel;
		sound = menuScript.sound;
		// The scene opens frozen with instructions up, and play begins only when BackResume sets
		// the time scale back to 1.
		Time.timeScale = 0f;
		instructionPanel.SetActive (true);
	}

	public void Pause(){
        AdsManager.Instance.ShowUnityAdmobHeyzap();
		Time.timeScale = 0;
        // Only sources under the car controller's allAudioSources object are muted, and BackResume
        // unmutes them through the same lookup.
        foreach ( AudioSource audio in player.GetComponent<RCC_CarControllerV3>().allAudioSources.transform.GetComponentsInChildren<AudioSource>())
        {
            audio.mute = true;
        }
        PauseMenu.SetActive (true);
		pausePanel.SetActive (true);
		minimap.SetActive (false);
	}

	public void BackResume()
	{
		Time.timeScale = 1f;
		// Car audio muted by Pause comes back unless the Sound setting is 1 (muted).
		if (PlayerPrefs.GetInt ("Sound") != 1)
        {
            foreach (AudioSource audio in player.GetComponent<RCC_CarControllerV3>().allAudioSources.transform.GetComponentsInChildren<AudioSource>())
            {
                audio.mute = false;
            }
        }
		if (PauseMenu.activeInHierarchy) {
			PauseMenu.SetActive (false);
		}
		// Also closes the start-of-scene instructions, so the same call begins play the first
		// time.
		if (instructionPanel.activeInHierarchy) {
			instructionPanel.SetActive (false);
		}
		minimap.SetActive (true);
	}

	public void Restart()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
		// LoadScene completes in a later frame, so the panel stays visible until the scene
		// switches.
		loadingPanel.SetActive (true);
	}

	public void Home()
	{
		SceneManager.LoadScene (0);
		loadingPanel.SetActive (true);
	}

	public void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Pause ();
		}
	}

	IEnumerator LoadLevel(int Level)
	{

		SceneManager.LoadSceneAsync(Level);
		yield return async;
	}

    void OnGUI()
    {
        if (async != null)
        {
			loadingPanel.SetActive (true);
			minimap.SetActive (false);
            
        }
    }
}
