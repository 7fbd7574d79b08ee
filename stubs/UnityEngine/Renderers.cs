// Stand-in for Unity's Renderer, SpriteRenderer, TextMesh, Animation, Animator, ParticleSystem and AudioSource (UnityEngine): state only.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Stop() { isPlaying = false; }
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it clears when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }
}
