/*
 * Button handlers pass the self-destruct and main-menu requests on to the GameManager and
 * UIManager singletons and open the app's store page from Application.identifier. The box collider
 * is turned off while something overlaps this trigger.
 */
using UnityEngine;

public class EndButtonsManager : MonoBehaviour
{
    public BoxCollider2D boxCollider2D;

    public void SelfDestruct()
    {
        GameManager.instance.SelfDestruct();
    }

    public void MainMenu()
    {
        UIManager._instance.ReloadGame();
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        boxCollider2D.enabled = false;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        boxCollider2D.enabled = true;
    }

    
}
