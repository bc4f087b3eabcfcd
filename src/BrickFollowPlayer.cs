using UnityEngine;

/// <summary>
/// Empty component with no behaviour in Update or Start.
/// </summary>
public class BrickFollowPlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
