using UnityEngine;

public class CharacterScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Any position other than 0, 1 or 2 leaves the character where it is.
        if (headcontrol.position == 0)
            this.transform.position = new Vector3(0, 8f, 3f);
        if (headcontrol.position == 1)
            this.transform.position = new Vector3(0, 3f, 3f);
        if (headcontrol.position == 2)
            this.transform.position = new Vector3(0, -1.5f, 3f);
	}
}
