/*
 * Circles the box's starting position every frame, keeping this object's starting distance as the
 * radius. An object whose name contains Character is parented here on contact, which also turns
 * this object's sprite on. It goes back under defaultParent when contact ends.
 */
using UnityEngine;

public class RotateBlockAroundBrick : MonoBehaviour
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
        // Radius is overwritten here with the starting distance, so any Inspector value for it has
        // no effect.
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
        var offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        transform.position = _centre + offset;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name.Contains("Character"))
        {
            GetComponent<SpriteRenderer>().enabled = true;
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
