/*
 * Shows one of allLevels by a 1-based number and hides the rest; LoadALevel(1) activates index 0,
 * and currentLevel keeps the 1-based number.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public static LevelManager _instance;
    public int currentLevel;
    public GameObject[] allLevels;

    void Awake()
    {
        _instance = this;
}

    void Start () {
		
	}

    public void LoadALevel(int levelNo)
    {
        currentLevel = levelNo;

        for (int i = 0; i < allLevels.Length; i++)
        {
            allLevels[i].SetActive(false);
        }

        allLevels[levelNo - 1].SetActive(true);
    }

}
