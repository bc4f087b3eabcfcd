/*
 * An empty component that declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class PurchasingScript : MonoBehaviour
{
}
