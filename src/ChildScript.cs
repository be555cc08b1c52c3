using UnityEngine;

public class ChildScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Runs once at start; no object named "tete" means a null access.
        transform.parent = GameObject.Find("tete").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
