// Stand-in for the car-physics package (RCC): the car's settings that the scripts read and the
// mobile control switch.
using System;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float maxspeed;
    public GameObject allAudioSources;
}

public class RCC_MobileButtons : MonoBehaviour
{
    public int controllerType;

    public void ChangeController(int index)
    {
        controllerType = index;
        Console.WriteLine("RCC_MobileButtons.ChangeController " + index);
    }
}
