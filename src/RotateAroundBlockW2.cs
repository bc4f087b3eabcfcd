/*
 * Moves the object every frame around a circle whose centre is the box's position at start, using
 * its starting distance from the box as the radius. Any colliding object whose name contains
 * Character is parented to this object so it rides along, and is returned to defaultParent when
 * contact ends.
 */
using UnityEngine;

public class RotateAroundBlockW2 : MonoBehaviour
{
    private Vector2 _centre;
    private float _angle;
    public Transform box;
    public float RotateSpeed = 0.8f;
    public float Radius = 0.1f;
    bool shouldMoveClockwise = false;
    public bool rotationActivated;
    public GameObject defaultParent;
    void Start()
    {
        _centre = box.position;
        _angle = 4.695f;
        Radius = Vector3.Distance(transform.position, box.position);
    }
    public void StartRotating()
    {
    }
    void Update()
    {
        RotateClockWise();
    }

    

    private void RotateClockWise()
    {
        _angle += RotateSpeed * Time.deltaTime;
        // Sine on x and cosine on y make a rising angle trace the circle clockwise, and Radius
        // scales the offset.
        var offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        transform.position = _centre + offset;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name.Contains("Character"))
        {
            collision.gameObject.transform.SetParent(transform);
        }
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name.Contains("Character"))
        {
            collision.gameObject.transform.SetParent(defaultParent.transform);
        }
    }
}
