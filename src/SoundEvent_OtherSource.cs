using UnityEngine;

/// <summary>
/// Plays one clip of its list on the object's AudioSource.
/// </summary>
public class SoundEvent_OtherSource : MonoBehaviour
{
    public AudioClip[] clips;

    private AudioSource source;

    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlaySound(int index)
    {
        source.PlayOneShot(clips[index]);
    }
}
