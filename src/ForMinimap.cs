/*
 * At start, gives every renderer on this object and its children the material mat.
 */
using UnityEngine;

public class ForMinimap : MonoBehaviour {
    public Material mat;

	// Use this for initialization
	void Start () {
        foreach (Renderer rend in transform.GetComponentsInChildren<Renderer>())
        {
            rend.material = mat;
        }
	}
}
