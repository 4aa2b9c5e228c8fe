/*
 * Plays the assigned clip once on an AudioSource found in the scene, if one exists.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
    public AudioClip sound;

    public void PlayIt()
    {
        AudioSource source = FindObjectOfType<AudioSource>();

        if (source)
        {
            source.PlayOneShot(sound);
        }
    }
}
