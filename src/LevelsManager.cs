/*
 * Drives the level selection panel and carries the chosen level across scene loads. Next and Prev
 * step through ten preview objects, swapping the matching LevelNImage child of levelPanel at the
 * same time. Level1 to Level10 store the number in levelNumber and load build index 1. Start keeps
 * the object alive through DontDestroyOnLoad, which lets CityLevelsManager and
 * LevelCompleteManager find it by the name LevelManager after the load and read or raise
 * levelNumber.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class LevelsManager : MonoBehaviour
{

    public Button nextBtn, prevBtn;
    /// <summary>
    /// Preview objects stepped through by Next and Prev; each step hides one and shows one, so
    /// starting from a single active object keeps the count at one.
    /// </summary>
    public GameObject level1, level2, level3, level4, level5, level6, level7, level8, level9, level10;
    public GameObject levelPanel, loadingPanel;
    /// <summary>
    /// The chosen level, 1 to 10; read by CityLevelsManager when the level scene starts and raised
    /// by LevelCompleteManager.Next.
    /// </summary>
    public int levelNumber;
    /// <summary>
    /// Filled from the SavedLevel key in Start.
    /// </summary>
    int level;
    AsyncOperation async;

    /// <summary>
    /// Checks level1 to level9 in order and acts on the first active one only, so a press moves
    /// exactly one step, e.g. level4 showing gives level5; with level10 showing, or none active,
    /// nothing changes. Each LevelNImage is looked up by name under levelPanel, so renaming one
    /// makes Find return null and the following call throw.
    /// </summary>
    public void Next()
    {
        if (level1.activeInHierarchy)
        {
            level1.SetActive(false);
            levelPanel.transform.Find("Level1Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level2Image").gameObject.SetActive(true);
            level2.SetActive(true);
        }
        else if (level2.activeInHierarchy)
        {
            level2.SetActive(false);
            levelPanel.transform.Find("Level2Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level3Image").gameObject.SetActive(true);
            level3.SetActive(true);

        }
        else if (level3.activeInHierarchy)
        {
            level3.SetActive(false);
            levelPanel.transform.Find("Level3Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level4Image").gameObject.SetActive(true);
            level4.SetActive(true);

        }
        else if (level4.activeInHierarchy)
        {
            level4.SetActive(false);
            levelPanel.transform.Find("Level4Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level5Image").gameObject.SetActive(true);
            level5.SetActive(true);

        }
        else if (level5.activeInHierarchy)
        {
            level5.SetActive(false);
            levelPanel.transform.Find("Level5Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level6Image").gameObject.SetActive(true);
            level6.SetActive(true);

        }
        else if (level6.activeInHierarchy)
        {
            level6.SetActive(false);
            levelPanel.transform.Find("Level6Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level7Image").gameObject.SetActive(true);
            level7.SetActive(true);

        }
        else if (level7.activeInHierarchy)
        {
            level7.SetActive(false);
            levelPanel.transform.Find("Level7Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level8Image").gameObject.SetActive(true);
            level8.SetActive(true);

        }
        else if (level8.activeInHierarchy)
        {
            level8.SetActive(false);
            levelPanel.transform.Find("Level8Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level9Image").gameObject.SetActive(true);
            level9.SetActive(true);

        }
        else if (level9.activeInHierarchy)
        {
            level9.SetActive(false);
            levelPanel.transform.Find("Level9Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level10Image").gameObject.SetActive(true);
            level10.SetActive(true);

        }
    }

    /// <summary>
    /// Mirror of Next, checking from level10 down to level2; with level1 showing, nothing changes.
    /// </summary>
    public void Prev()
    {
        if (level10.activeInHierarchy)
        {
            level10.SetActive(false);
            levelPanel.transform.Find("Level10Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level9Image").gameObject.SetActive(true);
            level9.SetActive(true);
        }
        else if (level9.activeInHierarchy)
        {
            level9.SetActive(false);
            levelPanel.transform.Find("Level9Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level8Image").gameObject.SetActive(true);
            level8.SetActive(true);

        }
        else if (level8.activeInHierarchy)
        {
            level8.SetActive(false);
            levelPanel.transform.Find("Level8Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level7Image").gameObject.SetActive(true);
            level7.SetActive(true);

        }
        else if (level7.activeInHierarchy)
        {
            level7.SetActive(false);
            levelPanel.transform.Find("Level7Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level6Image").gameObject.SetActive(true);
            level6.SetActive(true);

        }
        else if (level6.activeInHierarchy)
        {
            level6.SetActive(false);
            levelPanel.transform.Find("Level6Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level5Image").gameObject.SetActive(true);
            level5.SetActive(true);

        }
        else if (level5.activeInHierarchy)
        {
            level5.SetActive(false);
            levelPanel.transform.Find("Level5Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level4Image").gameObject.SetActive(true);
            level4.SetActive(true);

        }
        else if (level4.activeInHierarchy)
        {
            level4.SetActive(false);
            levelPanel.transform.Find("Level4Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level3Image").gameObject.SetActive(true);
            level3.SetActive(true);

        }
        else if (level3.activeInHierarchy)
        {
            level3.SetActive(false);
            levelPanel.transform.Find("Level3Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level2Image").gameObject.SetActive(true);
            level2.SetActive(true);

        }
        else if (level2.activeInHierarchy)
        {
            level2.SetActive(false);
            levelPanel.transform.Find("Level2Image").gameObject.SetActive(false);
            levelPanel.transform.Find("Level1Image").gameObject.SetActive(true);
            level1.SetActive(true);

        }
    }
    /// <summary>
    /// Each LevelN button method has this same shape with its own number.
    /// </summary>
    public void Level1()
    {
        levelNumber = 1;
        // Also writes the number onto the LevelsManager of the object named LevelManager, since
        // that is the instance other scenes read; when this component sits on that object, both
        // assignments hit the same field.
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }
    public void Level2()
    {
        levelNumber = 2;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }
    public void Level3()
    {
        levelNumber = 3;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }

    public void Level4()
    {
        levelNumber = 4;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }

    public void Level5()
    {
        levelNumber = 5;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }
    public void Level6()
    {
        levelNumber = 6;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }
    public void Level7()
    {
        levelNumber = 7;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }
    public void Level8()
    {
        levelNumber = 8;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }
    public void Level9()
    {
        levelNumber = 9;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }

    public void Level10()
    {
        levelNumber = 10;
        GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber = levelNumber;
        levelSelected(levelNumber);
    }

    /// <summary>
    /// Always loads build index 1; the choice of level reaches the loaded scene only through
    /// levelNumber on the persistent LevelManager object.
    /// </summary>
    public void levelSelected(int level)
    {
        SceneManager.LoadScene(1);
        // Shows the loadingPanel reached through menuScript, not this component's own loadingPanel
        // field.
        menuScript.loadingPanel.SetActive(true);
    }
    void Start()
    {
        // Passing the component still keeps its whole GameObject across scene loads in Unity, so
        // levelNumber survives into the level scene.
        DontDestroyOnLoad(this);
        // PlayerPrefs.GetInt returns 0 when SavedLevel was never written.
        level = PlayerPrefs.GetInt("SavedLevel");

    }
    void Update()
    {

    }

}
