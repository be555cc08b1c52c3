/*
 * Returns this pooled sound object to Sound.Manager's free list once its AudioSource stops;
 * soundplay prevents adding it twice.
 */
using UnityEngine;

public class Script_SoundEffect : MonoBehaviour
{
    public bool soundplay=true;
	void Start ()
    {
	
	}
	
	void Update ()
    {
        if (!GetComponent<AudioSource>().isPlaying && soundplay)
        {
            soundplay = false;
            Sound.Manager.Soundprefabs.Add(transform);
        }
	}
}
