/*
 * Public hook that forwards the ball-reached-left-end event to AnimationTriggerManager.
 */
using UnityEngine;

public class ObstacleObjectTriggersScript : MonoBehaviour {


    public void TriggerAnEventWhenBallReachedLeftEnd()
    {
        AnimationTriggerManager.instance.TurnOnTriggerWhenBallReachedLeftEnd();
    }
}
