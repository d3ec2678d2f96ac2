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
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void PlaySoundAtPoint(string name, Vector3 position)
    {
        AudioClip clip = sounds.Find(s => s != null && s.name == name);
        if (clip == null)
        {
            Debug.Log("sound not found: " + name);
            return;
        }
        AudioSource.PlayClipAtPoint(clip, position);
    }

    /// <summary>
    /// A random theme whose name starts with word, or null when there is none.
    /// </summary>
    public AudioClip randomEnumTheme(string word)
    {
        List<AudioClip> found = themes.FindAll(t => t != null && t.name.StartsWith(word, System.StringComparison.Ordinal));
        if (found.Count == 0) return null;

        return found[UnityEngine.Random.Range(0, found.Count)];
    }

    public void PlayLoopSound(AudioClip theme, AudioSource source, float volume)
    {
        if (theme == null || source == null) return;

        source.clip = theme;
        source.loop = true;
        source.volume = volume;
        source.Play();
    }
}
