using UnityEngine;

/// <summary>
/// The one sound player, kept across scene loads: plays and stops its AudioSources by name.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public static SoundControl _soundControl;
    public AudioSource[] sounds;

    /// <summary>
    /// A copy that a scene brings again removes itself, so every scene reaches the first one.
    /// </summary>
    void Awake()
    {
        if (_soundControl != null)
        {
            Destroy(gameObject);
            return;
        }
        _soundControl = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Play(string soundName)
    {
        System.Array.Find(sounds, s => s.name == soundName).Play();
    }

    public void Stop(string soundName)
    {
        System.Array.Find(sounds, s => s.name == soundName).Stop();
    }
}
