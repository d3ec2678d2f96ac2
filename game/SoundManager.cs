using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the scene's sounds and themes. Clips are found by their name.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public List<AudioClip> sounds = new List<AudioClip>();
    public List<AudioClip> themes = new List<AudioClip>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void PlaySoundAtPoint(string name, Vector3 position)
    {
        AudioSource.PlayClipAtPoint(sounds.Find(s => s.name == name), position);
    }

    /// <summary>
    /// A random theme whose name starts with word.
    /// </summary>
    public AudioClip randomEnumTheme(string word)
    {
        List<AudioClip> found = themes.FindAll(t => t.name.StartsWith(word));
        return found[Random.Range(0, found.Count)];
    }

    public void PlayLoopSound(AudioClip theme, AudioSource source, float volume)
    {
        source.clip = theme;
        source.loop = true;
        source.volume = volume;
        source.Play();
    }
}
