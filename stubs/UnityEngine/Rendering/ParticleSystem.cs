// Stand-in for the engine's ParticleSystem: Play/Stop and isPlaying (nothing is emitted). It starts stopped; it only plays on an active object.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying { get { return playing && gameObject != null && gameObject.activeInHierarchy; } }

        public void Play()
        {
            if (gameObject != null && gameObject.activeInHierarchy) playing = true;
        }

        public void Stop() { playing = false; }
    }
}
