/*
 * Plays clips through a pool of sound objects. Play reuses the first free entry in Soundprefabs or
 * instantiates SoundPrefab, and Script_SoundEffect on each object adds it back when playback ends.
 * The named fields hold inspector-set clips.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound : MonoBehaviour
{
    public static Sound Manager;
    public Transform SoundPrefab;
    public SoundEffect GameBegin;
    public SoundEffect GameEnd;
    public SoundEffect PickUpSpray;
    public SoundEffect ChangeTool;
    public SoundEffect ClockTick;
    public SoundEffect ChronoStop;
    public SoundEffect Satisfactionfill;
    public SoundEffect GaugeFull;
    public SoundEffect NextClient;
    public SoundEffect ButtonClick;
    public SoundEffect GetCoin;
    public SoundEffect Stab;
    public SoundEffect Splurt;
    public SoundEffect buzzer;
    public SoundEffect children;
    public SoundEffect atchoum;
    public SoundEffect newspaper;
    public SoundEffect Pop;

    public SoundEffectCluster ScissorCut;
    public SoundEffectCluster Pain;
    public SoundEffectCluster Explosions;

    [HideInInspector] public List<Transform> Soundprefabs = new List<Transform>();


	void Start ()
    {
        // The first Sound to start becomes Manager, and later instances leave it as it is.
        if (Manager == null)
        {
            Manager = this;
        }

	}
	
	void Update ()
    {

	}
    
    /// <summary>
    /// Uses Manager's pool and prefab whatever instance it is called on. soundplay is set to true
    /// so the object returns to the pool only after this clip.
    /// </summary>
    public void Play(Vector3 pos,AudioClip mysound,float pitch)
    {
        Transform s;
        if (Manager.Soundprefabs.Count <= 0)
        {
            s = (Transform)Instantiate(Manager.SoundPrefab);
        }
        else
        {
            s = Manager.Soundprefabs[0];
            Manager.Soundprefabs.RemoveAt(0);
        }
        s.position = pos;
        s.GetComponent<Script_SoundEffect>().soundplay = true;
        s.GetComponent<AudioSource>().clip=mysound;
        s.GetComponent<AudioSource>().Play();
        s.GetComponent<AudioSource>().pitch = pitch;
    }
}
