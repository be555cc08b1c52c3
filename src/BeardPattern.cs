/*
 * Serializable holder for a boolean pattern array, a flag and a name.
 */
using UnityEngine;

[System.Serializable]
public class BeardPattern
{
    public bool[] Pattern;
    public bool Actif;
    public string Name=string.Empty;
}
