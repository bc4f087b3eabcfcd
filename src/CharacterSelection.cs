/*
 * Character picker that marks one entry's SelectButton as Selected at half alpha and the rest as
 * Select, stores the pick in PlayerPrefs and passes it to GameManager. Start restores the saved
 * index, which is 0 when none was stored. It unlocks every entry when the RemoveAds key holds Yes;
 * otherwise SelectACharacter refuses IDs of 3 and up.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour
{
    public static CharacterSelection Instance;
    public GameObject[] characterUIObject;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < characterUIObject.Length; i++)
        {
            characterUIObject[i].transform.Find("SelectButton").GetComponent<CanvasGroup>().alpha = 1f;
            characterUIObject[i].transform.Find("SelectButton").Find("Text").GetComponent<Text>().text = "Select";
        }
        characterUIObject[PlayerPrefs.GetInt("SelectedCharacter")].transform.Find("SelectButton").GetComponent<CanvasGroup>().alpha = 0.5f;
        characterUIObject[PlayerPrefs.GetInt("SelectedCharacter")].transform.Find("SelectButton").Find("Text").GetComponent<Text>().text = "Selected";

        GameManager.instance.SetActiveCharacter(PlayerPrefs.GetInt("SelectedCharacter"));

        if(PlayerPrefs.GetString("RemoveAds") == "Yes")
        {
            UnlockAllCharacters();
        }
    }
    public void SelectACharacter(int ID)
    {
        if(PlayerPrefs.GetString("RemoveAds") != "Yes")
        {
            // Without that key, picking ID 4 opens the unlock popup and returns, leaving the
            // previous pick and the UI unchanged.
            if (ID >= 3)
            {
                UIManager._instance.ToggleInfoPopupUnlockCharacters(true);
                return;
            }
        }
        for (int i = 0; i < characterUIObject.Length; i++)
        {
            characterUIObject[i].transform.Find("SelectButton").GetComponent<CanvasGroup>().alpha = 1f;
            characterUIObject[i].transform.Find("SelectButton").Find("Text").GetComponent<Text>().text = "Select";
        }
        characterUIObject[ID].transform.Find("SelectButton").GetComponent<CanvasGroup>().alpha = 0.5f;
        characterUIObject[ID].transform.Find("SelectButton").Find("Text").GetComponent<Text>().text = "Selected";
        PlayerPrefs.SetInt("SelectedCharacter", ID);


        GameManager.instance.SetActiveCharacter(ID);
    }

    /// <summary>
    /// Each entry's child 4 is hidden and the Button on its child 3 is made interactable, so every
    /// entry depends on that child order.
    /// </summary>
    public void UnlockAllCharacters()
    {
        for (int i = 0; i < characterUIObject.Length; i++)
        {
            characterUIObject[i].transform.GetChild(4).gameObject.SetActive(false);
            characterUIObject[i].transform.GetChild(3).GetComponent<Button>().interactable = true;
        }
    }
}
