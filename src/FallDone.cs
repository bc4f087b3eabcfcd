/*
 * Relay methods that pass two named triggers on to the AnimationTriggerManager singleton.
 */
using UnityEngine;

public class FallDone : MonoBehaviour
{
    public void PlaySpikeLeftToRight()
    {
        AnimationTriggerManager.instance.W2L8PlaySpikeLeftToRightAnim();
    }

    public void PlayBrickWithButtonFall()
    {
        AnimationTriggerManager.instance.W2L8PlayBrickWithButton();
    }
}
