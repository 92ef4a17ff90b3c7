/*
 * Handles the buttons shown after a level ends: Restart reloads the active scene, Home loads build
 * index 0, and Next either moves on to the following level or, from level 10 on, goes to index 0,
 * showing loadingPanel in each case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelCompleteManager : MonoBehaviour
{

    GameObject levelMenu;
    public GameObject loadingPanel;
    int level;
    AsyncOperation async;
    void Start()
    {

    }


    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        loadingPanel.SetActive(true);
    }
    public void Home()
    {
        SceneManager.LoadScene(0);
        loadingPanel.SetActive(true);
    }
    public void Next()
    {
        level = GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber;
        Debug.Log(level);
        if (level < 10)
        {
            // Raised on the persistent LevelManager before the reload so that
            // CityLevelsManager.Start reads the new value, e.g. 4 becomes 5.
            GameObject.Find("LevelManager").GetComponent<LevelsManager>().levelNumber++;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            loadingPanel.SetActive(true);
        }
        else if (level >= 10)
        {
            SceneManager.LoadScene(0);
            loadingPanel.SetActive(true);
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
            loadingPanel.SetActive(true);
        }
    }
    void Update()
    {

    }
}
