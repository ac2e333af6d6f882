// Stand-in for UnityEngine's AudioSource, TextMesh and particle components (legacy ParticleEmitter/ParticleAnimator, ParticleSystem): they keep their state, nothing is heard or drawn.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_volume = 1f, m_pitch = 1f;

        public AudioClip clip { get; set; }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_pitch; } set { m_pitch = value; } }
        public bool loop { get; set; }
        // Plays (without end, as clips have no length here) from Play until Stop or Pause.
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// Does nothing here, and isPlaying stays as it was; Unity plays the given clip once over
        /// the source without changing clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class TextMesh : Component
    {
        float m_characterSize = 1f;

        public string text { get; set; }
        public float characterSize { get { return m_characterSize; } set { m_characterSize = value; } }
    }

    public class ParticleEmitter : Component
    {
        public ParticleEmitter()
        {
            emit = true;
            minSize = maxSize = 0.1f;
            minEnergy = maxEnergy = 3f;
        }

        public bool emit { get; set; }
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public Vector3 rndVelocity { get; set; }
    }

    public sealed class ParticleAnimator : Component
    {
        Color[] m_colors = { Color.white, Color.white, Color.white, Color.white, Color.white };

        public Color[] colorAnimation { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
    }

    public sealed class ParticleSystem : Component
    {
        public ParticleSystem()
        {
            startLifetime = 5f;
            startSize = 1f;
            startColor = Color.white;
        }

        public float startLifetime { get; set; }
        public float startSize { get; set; }
        public Color startColor { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
