/*
 * Inspector-serializable clip holders that forward to Sound.Manager.Play at pitch 1 or a given
 * pitch. A cluster picks one of its clips at random on each call, so its array must not be empty.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundEffect
{
    public AudioClip mysound;
    public void Play(Vector3 pos)
    {
        Sound.Manager.Play(pos, mysound, 1);
    }
    public void Play(Vector3 pos, float pitch)
    {
        Sound.Manager.Play(pos, mysound, pitch);
    }
}


[Serializable]
public class SoundEffectCluster
{
    public AudioClip[] mysound;
    public void Play(Vector3 pos)
    {
        Sound.Manager.Play(pos, mysound[UnityEngine.Random.Range(0, mysound.Length)], 1);
    }
    public void Play(Vector3 pos, float pitch)
    {
        Sound.Manager.Play(pos, mysound[UnityEngine.Random.Range(0,mysound.Length)], pitch);
    }
}
