// Stand-in for Unity's UnityEngine.AudioClip and AudioSource: a plain implementation so the game runs without the engine (sounds are printed).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            Engine.Print(loop ? "loop: " + clip.name : "sound: " + clip.name + " at " + Engine.Pos(transform.position));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip != null) Engine.Print("sound: " + clip.name + " at " + Engine.Pos(position));
        }
    }
}
