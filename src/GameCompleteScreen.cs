/*
 * Serializable pair of a screen object and whether it is currently shown.
 */
using UnityEngine;

[System.Serializable]
public class GameCompleteScreen
{
    public GameObject screen;
    public bool isScreenOn;
}
