/*
 * Runs the car selection menu: Next and Prev step through the three car preview objects,
 * UnlockCar2 and UnlockCar3 spend from the reward balance kept in PlayerPrefs and open up that
 * car's tile, and Car1 to Car3 record the chosen index and switch to the track menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarsManager : MonoBehaviour
{
    public Button nextBtn, prevBtn, Car1Btn, Car2Btn, Car3Btn;
    public GameObject trackMenu, carsMenu, car1, car2, car3;
    public static bool car2locked = true, car3locked = true;

    /// <summary>
    /// Index of the chosen car, 0 to 2 from Car1 to Car3; it is static so other scripts can read it
    /// without a reference, even after this menu is hidden.
    /// </summary>
    public static int car;
    public static bool selectedCar;
    float rewards;
    void Start()
    {
		// The balance is read once here; each unlock spends its price from it and stores what is left.
		rewards = PlayerPrefs.GetFloat("TotalRewards");
    } 

	/// <summary>
	/// Moves one step forward from whichever car object is active; with car3 showing, nothing
	/// changes.
	/// </summary>
	public void Next()
	{
        if(car1.activeInHierarchy)
        {
            car1.SetActive(false);
            car2.SetActive(true);
        }
        else if (car2.activeInHierarchy)
        {
            car2.SetActive(false);
            car3.SetActive(true);
        }
	}

	public void Prev()
	{
        if (car3.activeInHierarchy)
        {
            car3.SetActive(false);
            car2.SetActive(true);
        }
        else if (car2.activeInHierarchy)
        {
            car2.SetActive(false);
            car1.SetActive(true);
        }
	}

	public void UnlockCar2()
	{
		// Subtracts 250 from the cached balance and stores the result, e.g. 400 becomes 150; the
		// cache keeps the new value, so a later UnlockCar3 subtracts from 150 and not from the
		// value saved at Start.
		PlayerPrefs.SetFloat("TotalRewards", rewards -= 250);
		carsMenu.transform.Find("Palet/Car2Image").GetChild(0).gameObject.SetActive(false);
		carsMenu.transform.Find("Palet/Car2Image").GetComponent<Button>().interactable = true;
		carsMenu.transform.Find("Palet/Car2Image").GetChild(1).gameObject.SetActive(true);
		carsMenu.transform.Find("Palet/Car2Image").GetChild(2).gameObject.SetActive(false);
        PlayerPrefs.SetInt("car2unlocked", 1);
    }

    public void UnlockCar3()
    {
        PlayerPrefs.SetFloat("TotalRewards", rewards -= 500);
        carsMenu.transform.Find("Palet/Car3Image").GetChild(0).gameObject.SetActive(false);
        carsMenu.transform.Find("Palet/Car3Image").GetComponent<Button>().interactable = true;
        carsMenu.transform.Find("Palet/Car3Image").GetChild(1).gameObject.SetActive(true);
        carsMenu.transform.Find("Palet/Car3Image").GetChild(2).gameObject.SetActive(false);
        PlayerPrefs.SetInt("car3unlocked", 1);
    }
    
	public void Car1()
	{
		car = 0;
        carsMenu.SetActive(false);
        trackMenu.SetActive(true);
    }
	public void Car2()
	{
		car = 1;
        carsMenu.SetActive(false);
        trackMenu.SetActive(true);
    }
	public void Car3()
	{
		car = 2;
        carsMenu.SetActive(false);
        trackMenu.SetActive(true);
    }
    void Update()
    {
        
    }
}
