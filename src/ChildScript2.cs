using UnityEngine;

public class ChildScript2 : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Needs an object named tete2 in the scene, or this throws.
        transform.parent  = GameObject.Find("tete2").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
