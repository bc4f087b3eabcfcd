/*
 * Requests an interstitial ad on start and loads scene 1 after four seconds. It also counts mouse
 * releases over the object whose name matches the checked string, and the sixth such release
 * disables screen sleep and loads the BlackScreen scene.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
	private float _time;
	private int _count = 0;

	GameObject selected = null;
	Collider2D[] hit = new Collider2D[1];

	void Start ()
	{
		AdsAll.Instance.RequestInterstitial(); 
	}

	void Update ()
	{
		CheckTouchDown();

		_time += Time.deltaTime;
		if (_time >= 4) {
			_time = 0;
			Application.LoadLevel(1);
		}
	}

	public void CheckTouchDown()
	{
		if (Input.GetMouseButtonUp(0)) 
		{
			// Get the clicked coordinates
			Vector2 clickPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Use OverlapPoint as in 2D there is no RayCast like 3D environment
			selected = Physics2D.OverlapPointNonAlloc(clickPosition, hit) >= 1 ? hit[0].gameObject : selected;
			checkGameObject(selected);
			// Clearing after each release means a release that hits nothing passes null, which
			// checkGameObject ignores.
			if(selected){
				selected = null;
			}
		}
	}

	public void checkGameObject(GameObject selected)
	{
		if(!selected){
			return;
		}

		if (selected.transform.name.CompareTo("LogoCYRATRA") == 0) {
			_count ++;
			if(_count >= 6)
			{
				_count = 0;
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				Application.LoadLevel("BlackScreen");
			}
		}


	}
}
