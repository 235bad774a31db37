using UnityEngine;

public class Boss : MonoBehaviour {

    public static Transform t;

	// Use this for initialization
	void Awake () {
        t = transform;
	}
}
