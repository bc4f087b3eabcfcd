/*
 * A serializable bundle of a screen, its sound and music button texts, and their off indicators.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SettingsScreen
{
    public GameObject screen;
    public bool isScreenOn;
    public Text soundBtn;
    public Text musicBtn;
    public GameObject soundOffGameobject;
    public GameObject musicOffGameobject;
}
