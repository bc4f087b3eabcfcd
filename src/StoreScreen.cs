/*
 * Serializable grouping of a screen, its on flag and two panels.
 */
using UnityEngine;

[System.Serializable]
public class StoreScreen
{
	public GameObject screen;
	public bool isScreenOn;
	public GameObject removeAdsPanel;
	public GameObject characterSelectionPanel;
}
