/*
 * On start, puts this object's renderer on the Default sorting layer with the order taken from
 * SortLayer. An object without a renderer is left alone.
 */
using UnityEngine;

public class RendererSortingLayer : MonoBehaviour
{
    public int SortLayer;
    public int SortingLayerID;

    void Start()
    {
        SortingLayerID = SortingLayer.GetLayerValueFromName("Default");

        Renderer sortedRenderer = gameObject.GetComponent<Renderer>();

        if (sortedRenderer != null)
        {
            sortedRenderer.sortingOrder = SortLayer;
            sortedRenderer.sortingLayerID = SortingLayerID;
        }
    }
}
