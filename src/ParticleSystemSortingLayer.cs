/*
 * Assigns the named sorting layer to this object's renderer in Awake, so its particles draw in
 * that layer.
 */
using UnityEngine;

public class ParticleSystemSortingLayer : MonoBehaviour
{

    public string layerName;

	void Awake ()
    {
        renderer.sortingLayerName = layerName;
    }
}
