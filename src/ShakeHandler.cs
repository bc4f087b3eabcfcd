/*
 * Starts camera shakes by writing a duration and an amount to the main camera's CameraShake
 * component. Shake and Shake2 use fixed amounts of 0.1 and 0.05, while ContinuousShake takes its
 * amount from the caller with a duration of 100. CeilingFall passes the call on to the animation
 * trigger manager.
 */
using UnityEngine;

public class ShakeHandler : MonoBehaviour
{
    public void Shake(float duration) 
    {
        Camera.main.GetComponent<CameraShake>().shakeDuration = duration;
        Camera.main.GetComponent<CameraShake>().shakeAmount = 0.1f;
    }

    public void Shake2(float duration)
    {
        Camera.main.GetComponent<CameraShake>().shakeDuration = duration;
        Camera.main.GetComponent<CameraShake>().shakeAmount = 0.05f;
    }
    public void ContinuousShake(float amount)
    {
        Camera.main.GetComponent<CameraShake>().shakeDuration = 100f;
        Camera.main.GetComponent<CameraShake>().shakeAmount = amount;
    }

    public void CeilingFall()
    {
        AnimationTriggerManager.instance.W1L2PlayCeilingFallAnim();
    }
}
