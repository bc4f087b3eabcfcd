using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake _instance;
    //Transform of the camera to shake. Grabs the gameObject's transform
    //if null.
    public Transform camTransform;

    // How long the object should shake for.
    public float shakeDuration = 0f;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    /// <summary>
    /// Sets the static instance in Awake so other scripts can reach the shake before their Start
    /// runs.
    /// </summary>
    void Awake()
    {
        _instance = this;
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        // The rest position is captured on every enable, so moving the camera while disabled
        // changes where shaking returns to.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            // Offsets around the saved rest position each frame rather than accumulating drift.
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // With decreaseFactor 1 a shakeDuration of 0.5 lasts half a second of scaled time.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            // When the game manager sets dontResetCamera, the camera keeps whatever position it
            // has instead of snapping back.
            if (!GameManager.instance.dontResetCamera)
            {
                camTransform.localPosition = originalPos;
            }
            
        }
    }
}
