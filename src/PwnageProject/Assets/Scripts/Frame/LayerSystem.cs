/*
 * Parents UI nodes under one of three layer RectTransforms supplied by the caller and shows or
 * hides a shared mask GameObject. The mask is hidden as soon as the constructor runs.
 */
using UnityEngine;
using UnityEngine.UI;


public class LayerSystem
{
    public RectTransform baseLayer;
    public RectTransform uiLayer;
    public RectTransform topLayer;

    public GameObject globalMask;

    public LayerSystem(RectTransform _baseLayer, RectTransform _uiLayer, RectTransform _topLayer, GameObject _globalMask)
    {
        this.baseLayer = _baseLayer;
        this.uiLayer = _uiLayer;
        this.topLayer = _topLayer;
        this.globalMask = _globalMask;

        this.globalMask.SetActive(false);
    }

    public void addToBaseLayer (RectTransform node )
    {
        // worldPositionStays is false, so the node keeps its local position, anchors and scale and
        // is laid out relative to the new layer.
        node.SetParent(this.baseLayer, false);
    }

    public void addToUILayer(RectTransform node)
    {
        node.SetParent(this.uiLayer, false);
    }

    public void addToTopLayer(RectTransform node)
    {
        node.SetParent(this.topLayer, false);
    }

    /// <summary>
    /// Only toggles the mask's active state; the layers are unaffected.
    /// </summary>
    public void showGlobalMask()
    {
        this.globalMask.SetActive(true);
    }

    public void hideGlobalMask()
    {
        this.globalMask.SetActive(false);
    }
}
