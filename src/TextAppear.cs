using UnityEngine;

/// <summary>
/// A floating message: a TextMesh that drifts by its move direction each second and is destroyed
/// after the given seconds.
/// </summary>
public class TextAppear : MonoBehaviour
{
    public static Color _COLORRED = new Color(1f, 0f, 0f);
    public static Vector3 _MOVE_UP = new Vector3(0f, 0.5f, 0f);

    public Vector3 move;

    public static void _ShowMeesergerText(string text, Vector3 position, Color color, Vector3 move, float seconds)
    {
        GameObject messageObject = new GameObject("MessageText");
        messageObject.transform.position = position;

        TextMesh textMesh = messageObject.AddComponent<TextMesh>();
        textMesh.text = text;
        textMesh.color = color;

        messageObject.AddComponent<TextAppear>().move = move;
        Destroy(messageObject, seconds);
    }

    void Update()
    {
        transform.position += move * Time.deltaTime;
    }
}
