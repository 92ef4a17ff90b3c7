/*
 * Prepares the shared city scene for the chosen level when it starts. It hides the banner through
 * AdsManager, reads levelNumber from the LevelsManager on the object named LevelManager, and
 * writes that number into levelno's Text. It then enables the level's own sp and ep objects plus a
 * set of car objects that grows with the level, and puts player on that sp object's position and
 * rotation. A level outside 1 to 10 matches no branch, so the scene keeps its authored state.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class CityLevelsManager : MonoBehaviour
{

    /// <summary>
    /// Start only ever calls SetActive(true) on these, so any of them that is already active in the
    /// scene stays active whatever the level.
    /// </summary>
    public GameObject player, pcar1, tcar4, tcar5, tcar6, tcar7, pcar2, pcar3, levelno;
    public GameObject sp1, sp2, sp3, sp4, sp5, sp6, sp7, sp8, sp9, sp10;
    public GameObject ep1, ep2, ep3, ep4, ep5, ep6, ep7, ep8, ep9, ep10;
    /// <summary>
    /// Overwritten in Start; the 1 only holds until then.
    /// </summary>
    int level = 1;
    void Start()
    {
        AdsManager.Instance.HideBanner();

        // GameObject.Find returns null when no object is named LevelManager, and the GetComponent
        // call would then throw, so this scene depends on that object being carried over by
        // DontDestroyOnLoad.
        level = GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber;

        if (level == 1)
        {
            levelno.GetComponent<Text>().text = "1";
            sp1.SetActive(true);
            ep1.SetActive(true);
            // Position and rotation both come from the same sp object, so the player starts with
            // that object's facing as well as its place.
            player.transform.position = sp1.transform.position;
            player.transform.rotation = sp1.transform.rotation;
        }
        else if (level == 2)
        {
            levelno.GetComponent<Text>().text = "2";
            sp2.SetActive(true);
            ep2.SetActive(true);
            player.transform.position = sp2.transform.position;
            player.transform.rotation = sp2.transform.rotation;
        }
        else if (level == 3)
        {
            // From level 3 on, extra car objects join: tcar4 at 3, pcar2 at 4, tcar5 at 6, pcar3
            // and tcar6 at 8, tcar7 at 9; each level keeps every object enabled by the level
            // before.
            levelno.GetComponent<Text>().text = "3";
            tcar4.SetActive(true);
            sp3.SetActive(true);
            ep3.SetActive(true);
            player.transform.position = sp3.transform.position;
            player.transform.rotation = sp3.transform.rotation;
        }
        else if (level == 4)
        {
            levelno.GetComponent<Text>().text = "4";
            tcar4.SetActive(true);
            pcar2.SetActive(true);
            sp4.SetActive(true);
            ep4.SetActive(true);
            player.transform.position = sp4.transform.position;
            player.transform.rotation = sp4.transform.rotation;
        }
        else if (level == 5)
        {
            levelno.GetComponent<Text>().text = "5";
            tcar4.SetActive(true);
            pcar2.SetActive(true);
            sp5.SetActive(true);
            ep5.SetActive(true);
            player.transform.position = sp5.transform.position;
            player.transform.rotation = sp5.transform.rotation;
        }
        else if (level == 6)
        {
            levelno.GetComponent<Text>().text = "6";
            tcar4.SetActive(true);
            tcar5.SetActive(true);
            pcar2.SetActive(true);
            sp6.SetActive(true);
            ep6.SetActive(true);
            player.transform.position = sp6.transform.position;
            player.transform.rotation = sp6.transform.rotation;
        }
        else if (level == 7)
        {
            levelno.GetComponent<Text>().text = "7";
            tcar4.SetActive(true);
            tcar5.SetActive(true);
            pcar2.SetActive(true);
            sp7.SetActive(true);
            ep7.SetActive(true);
            player.transform.position = sp7.transform.position;
            player.transform.rotation = sp7.transform.rotation;
        }
        else if (level == 8)
        {
            levelno.GetComponent<Text>().text = "8";
            tcar4.SetActive(true);
            tcar5.SetActive(true);
            pcar2.SetActive(true);
            pcar3.SetActive(true);
            tcar6.SetActive(true);
            sp8.SetActive(true);
            ep8.SetActive(true);
            player.transform.position = sp8.transform.position;
            player.transform.rotation = sp8.transform.rotation;
        }
        else if (level == 9)
        {
            levelno.GetComponent<Text>().text = "9";
            tcar7.SetActive(true);
            tcar4.SetActive(true);
            tcar5.SetActive(true);
            pcar2.SetActive(true);
            pcar3.SetActive(true);
            tcar6.SetActive(true);
            sp9.SetActive(true);
            ep9.SetActive(true);
            player.transform.position = sp9.transform.position;
            player.transform.rotation = sp9.transform.rotation;
        }
        else if (level == 10)
        {
            // Enables the same car objects as level 9; only the sp and ep pair differ.
            levelno.GetComponent<Text>().text = "10";
            tcar7.SetActive(true);
            tcar4.SetActive(true);
            tcar5.SetActive(true);
            pcar2.SetActive(true);
            pcar3.SetActive(true);
            tcar6.SetActive(true);
            pcar3.SetActive(true);
            sp10.SetActive(true);
            ep10.SetActive(true);
            player.transform.position = sp10.transform.position;
            player.transform.rotation = sp10.transform.rotation;
        }
    }
}
