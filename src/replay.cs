using UnityEngine;

public class replay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
       // Loads scene index 0 again, which starts the game over from a fresh state.
       Application.LoadLevel(0);
    }
}
