// Stand-in for the Unity engine's audio components (plain .NET replacement; not the engine).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioBehaviour : Behaviour
    {
    }

    // No sound is made; isPlaying turns true on Play and stays so until set back.
    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
