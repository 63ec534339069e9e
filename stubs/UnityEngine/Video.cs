// Stand-in for the Unity engine's video player (plain .NET replacement; not the engine).
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode
    {
        None
    }

    public class VideoClip : Object
    {
        public uint width { get; set; }

        public uint height { get; set; }
    }

    // No frames are decoded: frame, time and frameCount are plain values, and Play, Pause and
    // Stop only set isPlaying.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

#pragma warning disable CS0067 // never raised here: no frames are decoded
        public event EventHandler loopPointReached;
#pragma warning restore CS0067

        public VideoClip clip;
        public RenderTexture targetTexture;
        public VideoAudioOutputMode audioOutputMode;
        public bool isLooping;
        public bool playOnAwake = true;
        public bool skipOnDrop = true;
        public bool waitForFirstFrame = true;
        public double time;
        public long frame;

        public ulong frameCount { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Prepare()
        {
        }
    }
}
