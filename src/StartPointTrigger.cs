/*
 * Runs one level on the player's car. A StartPoint trigger starts a seconds counter, and an
 * EndPoint trigger ends the level as passed and saves progress. Collisions cut the car's maxspeed
 * by 3, and that speed doubles as health shown on a damage bar; the level fails when health
 * reaches 0. Start applies the saved sound and control settings and reads the saved progress that
 * both endings write back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartPointTrigger : MonoBehaviour
{
	public GameObject[] pcars = new GameObject[3];
	public GameObject loadingPanel;
	public float health;
	public GameObject startPoint;
	public GameObject endPoint;
	public GameObject minimap;
	public GameObject damageBar;
	public GameObject car;
	public GameObject sceneCamera;
	public GameObject timeup;
	public GameObject levelComplete;
	public GameObject failCompleteCanvas;
    public GameObject clickSound;
    public GameObject busted;
    public GameObject crash;
    public float timer;
    /// <summary>
    /// Set by the StartPoint trigger and cleared by either ending; Update advances the timer only
    /// while it is true.
    /// </summary>
    private bool timerRunning;
    /// <summary>
    /// lastLevel holds the progress to write back: Start fills it from SavedLevel, and the EndPoint
    /// trigger may raise it by one.
    /// </summary>
    private int level; private int lastLevel;
    private int newLevel;
	public bool levelPassed;
    public GameObject UI;

    private float resetTime;
    private RCC_CarControllerV3 carController;
    private Rigidbody rigid;
    /// <summary>
    /// The car's maxspeed as read in Start, the baseline that health is measured against.
    /// </summary>
    private float maxSpeed;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "StartPoint")
        {
            timerRunning = true;
        }

        if (other.gameObject.tag == "EndPoint")
        {
			// Turning off this collider keeps the finish from firing again through it.
			GetComponent<Collider> ().enabled = false;
            AdsManager.Instance.ShowUnityAdmobHeyzap();
			timerRunning = false;
			levelPassed = true;
            // Progress grows only when the level played is the first one not yet beaten: a saved 4
            // becomes 5 on level 5, while a replay or a saved 10 keeps the value read in Start.
            level = GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber;
            if (PlayerPrefs.GetInt("SavedLevel") < level)
            {
                lastLevel = PlayerPrefs.GetInt("SavedLevel") + 1;
            }
            PlayerPrefs.SetInt("SavedLevel", lastLevel);
			car.SetActive (false);
			foreach (GameObject pcar in pcars)
			{
				if (pcar.activeInHierarchy) {
					pcar.GetComponent<AudioSource> ().mute = true;
				}
			}
			sceneCamera.SetActive (true);
			minimap.SetActive (false);
			failCompleteCanvas.SetActive (true);
			levelComplete.SetActive (true);
        }
    }

    void OnCollisionEnter(Collision other)
    {   
        // Every hit of any kind costs 3 maxspeed; with a starting maxspeed of 30, ten hits bring
        // health to 0 and Update fails the level.
        car.GetComponent<RCC_CarControllerV3>().maxspeed -= 3;

        // A crash message shows for non-police hits unless the busted message is already on
        // screen.
        if (other.gameObject.tag != "Police"  && !busted.activeInHierarchy)
        {
            StartCoroutine(ShowMessage(crash, 2));
        }
        if (other.gameObject.tag == "Police")
        {
            StartCoroutine(ShowMessage(busted, 2));
        }
    }

    void Start()
    {
        // Captured before any collision lowers it, so health starts at 1.
        maxSpeed = car.GetComponent<RCC_CarControllerV3>().maxspeed;
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            foreach (AudioSource audio in car.GetComponent<RCC_CarControllerV3>().allAudioSources.transform.GetComponentsInChildren<AudioSource>())
            {
                audio.mute = true;
            }
            clickSound.GetComponent<AudioSource>().mute = true;
        }

        // A UI setting of 0, 1 or 2 selects the controller with the same index, and any other
        // value leaves the controller as it is.
        if (PlayerPrefs.GetInt("UI") == 0)
        {
            UI.GetComponent<RCC_MobileButtons>().ChangeController(0);
        }
        else if (PlayerPrefs.GetInt("UI") == 1)
        {
            UI.GetComponent<RCC_MobileButtons>().ChangeController(1);
        }
		else if (PlayerPrefs.GetInt("UI") == 2)
		{
			UI.GetComponent<RCC_MobileButtons>().ChangeController(2);
		}

        lastLevel = PlayerPrefs.GetInt("SavedLevel");
    }

    void Update()
	{
		if (timerRunning)
		{
			Timer ();
		}


		// Health is the current maxspeed over the starting one: 24 of 30 gives 0.8 and a damage
		// bar scaled to 0.8 on x.
		health = car.GetComponent<RCC_CarControllerV3>().maxspeed / maxSpeed;

        damageBar.transform.localScale = new Vector3(health, damageBar.transform.localScale.y, damageBar.transform.localScale.z);

		// At zero health the level fails: progress is saved unchanged, and the time-up screen
		// replaces the car view.
		if (health <= 0)
		{
			AdsManager.Instance.ShowUnityAdmobHeyzap();
			levelPassed = false;
			timerRunning = false;
            PlayerPrefs.SetInt("SavedLevel", lastLevel);
			minimap.SetActive (false);
			failCompleteCanvas.SetActive (true);
			timeup.SetActive (true);
			car.SetActive (false);
			foreach (GameObject pcar in pcars)
			{
				if (pcar.activeInHierarchy) {
					pcar.GetComponent<AudioSource> ().mute = true;
				}
			}
			sceneCamera.SetActive (true);

		}
	}


	public void Reset()
	{
		transform.rotation = Quaternion.identity;
		// Sets the object upright and lifts it 3 units above where it stood.
		transform.position = new Vector3 (transform.position.x, transform.position.y + 3 , transform.position.z);
	}

    void Timer()
    {
        timer += Time.deltaTime;
        // Shows whole seconds with at least two digits, so 7.9 shows as 07.
        GameObject.Find("Counter").GetComponent<Text>().text = Mathf.Floor(timer).ToString("00");
    }

    IEnumerator ShowMessage(GameObject obj, float delay)
    {
        obj.SetActive(true);
        // WaitForSeconds runs on scaled time, so a pause with timeScale 0 holds the message on
        // screen.
        yield return new WaitForSeconds(delay);
        obj.SetActive(false);
    }

	IEnumerator ShowLoading(float delay)
	{
		loadingPanel.SetActive (true);
		yield return new WaitForSeconds (delay);
		loadingPanel.SetActive (false);
	}
}
