/*
 * At start, gives the main camera per-layer cull distances for the two configured layers. Every
 * other layer keeps 0, which Unity treats as the far plane. Without a main camera nothing is set.
 */
using UnityEngine;

public class CullingController : MonoBehaviour {

    [Range(0, 32)]
    public int smallObjectsLayer = 10;
    [Range(0, 32)]
    public int bigObjectsLayer = 11;
    public float smallObjectsDistance = 25f;
    public float bigObjectsDistance = 200f;
	
	void Start ()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
        var distance = new float[32];
        distance[smallObjectsLayer] = smallObjectsDistance;
        distance[bigObjectsLayer] = bigObjectsDistance;
        cam.layerCullDistances = distance;
    }
}
