using UnityEngine;

public class ChildScript0 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Needs an object named tete0 in the scene, or this throws.
        transform.parent  = GameObject.Find("tete0").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
