using UnityEngine;

public class UIAnchor : MonoBehaviour {
	public Transform objectToFollow = null; //The object to anchor on
	public Vector3 localOffset = Vector3.zero; //Local Offset on parent
	public Vector3 screenOffset = Vector3.zero; //Offset in pixels on screen

	public Vector3 screenOffsetLeft;
	public Vector3 screenOffsetRight;

	private RectTransform _myCanvas = null;
	
	public bool isHealthBar;

	//Finds the RectTransform of the parent canvas
	void Start()
	{
		_myCanvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
	}
	
	void LateUpdate()
	{
		if (isHealthBar == false)
		{
			// A negative x scale marks a mirrored target, so the matching side offset is used.
			if(objectToFollow.localScale.x < 0)
				localOffset = screenOffsetLeft;
			else
			{
				localOffset = screenOffsetRight;
			}
		}
		//Using the camera of the current main camera
		Vector3 worldPos = objectToFollow.TransformPoint(localOffset);
		Vector3 viewportPoint = Camera.main.WorldToViewportPoint(worldPos);
		// Moves the viewport origin to the center to match a center-pivot canvas; with a 1920-wide
		// canvas, viewport x 0.75 becomes 0.25 and then 480.
		viewportPoint -= 0.5f * Vector3.one;
		viewportPoint.z = 0.0f;
		Rect rect = _myCanvas.rect;
		viewportPoint.x *= rect.width;
		viewportPoint.y *= rect.height;
		// screenOffset is added after the scaling, so it stays in canvas units.
		transform.localPosition = viewportPoint + screenOffset;
	}
}
