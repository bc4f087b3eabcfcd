/*
 * Declares only a public static Instance field of its own type, with nothing in it that sets the
 * field.
 */
using UnityEngine;



public class GoogleMobileAdsManager : MonoBehaviour 
{
	public static GoogleMobileAdsManager Instance;
}
