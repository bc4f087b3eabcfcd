/*
 * A serializable pair of a screen object and an on/off flag.
 */
using UnityEngine;

[System.Serializable]
public class QuitMenuScreen
{
    public GameObject screen;
    public bool isScreenOn;
}
