/*
 * Tracks the player's lives and shows them as a row of icons. Start and UpdateLivesAfterIAP use
 * the RemoveAds preference to pick a 30-life or a 10-life bar, activate that bar, point
 * livesBarParent at it and refill it. Decrement1Life then hides one icon per lost life, counting
 * down from the last child. CheckIfLivesLeft reports whether any lives remain, unless
 * GameManager's test mode is on. SetLivesSprite swaps the character sprite on both bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance that ran Awake, so other scripts can reach it.
    /// </summary>
    public static LivesManager instance;
    public int currentLives;
    public int maxLives = 30;

    public GameObject liveBarParent10;
    public GameObject livesBarParent20;
    /// <summary>
    /// Holds whichever of the two bars is active. SetLivesToMax and Decrement1Life act only on this
    /// bar, so Start must assign it before either is called.
    /// </summary>
    public GameObject livesBarParent;

    public Sprite character1Sprite;
    public Sprite character2Sprite;
    public Sprite character3Sprite;
    public Sprite character4Sprite;
    public Sprite character5Sprite;
    public Sprite character6Sprite;

    private Sprite currentCharacterSprite;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (PlayerPrefs.GetString("RemoveAds")=="Yes")
        {
            maxLives = 30;
            livesBarParent = livesBarParent20;
            livesBarParent20.SetActive(true);
            liveBarParent10.SetActive(false);
        }
        else
        {
            maxLives = 10;
            livesBarParent = liveBarParent10;
            livesBarParent20.SetActive(false);
            liveBarParent10.SetActive(true);
        }

        SetLivesToMax();
    }

    /// <summary>
    /// Repeats Start's choice so that a purchase made during a session switches bars at once; it
    /// also refills lives to the new maximum.
    /// </summary>
    public void UpdateLivesAfterIAP()
    {
        if (PlayerPrefs.GetString("RemoveAds") == "Yes")
        {
            maxLives = 30;
            livesBarParent = livesBarParent20;
            livesBarParent20.SetActive(true);
            liveBarParent10.SetActive(false);
        }
        else
        {
            maxLives = 10;
            livesBarParent = liveBarParent10;
            livesBarParent20.SetActive(false);
            liveBarParent10.SetActive(true);
        }
        SetLivesToMax();
    }


    /// <summary>
    /// Ids 0 to 4 pick the first five sprites; any other value, negatives included, falls to the
    /// sixth. Both bars are updated, so a later switch of bars keeps the chosen sprite.
    /// </summary>
    public void SetLivesSprite(int _id)
    {
        switch (_id)
        {
            case 0:
                currentCharacterSprite = character1Sprite;
                break;

            case 1:
                currentCharacterSprite = character2Sprite;
                break;

            case 2:
                currentCharacterSprite = character3Sprite;
                break;

            case 3:
                currentCharacterSprite = character4Sprite;
                break;

            case 4:
                currentCharacterSprite = character5Sprite;
                break;

            default:
                currentCharacterSprite = character6Sprite;
                break;
        }


        for (int i = 0; i < liveBarParent10.transform.childCount; i++)
        {
            liveBarParent10.transform.GetChild(i).GetComponent<Image>().sprite = currentCharacterSprite;
        }


        for (int i = 0; i < livesBarParent20.transform.childCount; i++)
        {
            livesBarParent20.transform.GetChild(i).GetComponent<Image>().sprite = currentCharacterSprite;
        }

    }

    public void SetLivesToMax()
    {
        currentLives = maxLives;

        // Reactivates every child icon. The bar should have as many children as maxLives so that
        // currentLives can index them.
        for (int i = 0; i < livesBarParent.transform.childCount; i++)
        {
            livesBarParent.transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void Decrement1Life()
    {
        currentLives -= 1;

        // The child index equals the new count: with 10 lives the first loss hides child 9 and the
        // tenth hides child 0. Below zero no icon is hidden, though the count keeps falling.
        if (currentLives >= 0)
        {

            livesBarParent.transform.GetChild(currentLives).gameObject.SetActive(false);
        }
    }

    public bool CheckIfLivesLeft()
    {
        if (GameManager.instance.testModeOn)
        {
            return true;
        }

        // Only exactly zero counts as out of lives; a negative count returns true.
        if (currentLives == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
