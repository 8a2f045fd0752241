using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the scene's clips by name through the AudioSource on its object; a volume of 100 is full
/// volume.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public List<AudioClip> clips = new List<AudioClip>();

    public void PlayMusic(string name)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = FindClip(name);
        source.loop = true;
        source.Play();
    }

    public void PlaySound(string name, float volume)
    {
        GetComponent<AudioSource>().PlayOneShot(FindClip(name), volume / 100f);
    }

    private AudioClip FindClip(string name)
    {
        return clips.Find(clip => clip.name == name);
    }
}
