/*
 * Serializable pair of a loading screen object and a flag recording whether it is shown.
 */
using UnityEngine;

[System.Serializable]
public class LoadingScreen 
{
    public GameObject screen;
    public bool isScreenOn;
}
