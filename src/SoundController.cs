using UnityEngine;

/// <summary>
/// Plays an object's sounds through its own AudioSource.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioClip[] sounds;

    public void PlaySound(AudioClip clip, float volume, float minPitch, float maxPitch)
    {
        // A random pitch keeps a repeated sound from sounding the same each time.
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.pitch = Random.Range(minPitch, maxPitch);
        audioSource.PlayOneShot(clip, volume);
    }
}
