/*
 * Serializable holder for the gameplay screen object, its shown flag and its lives bar.
 */
using UnityEngine;

[System.Serializable]
public class MainGameplayScreen
{
    public GameObject screen;
    public bool isScreenOn;
    public GameObject livesBarGameobject;
}
