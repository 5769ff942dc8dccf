// Stands in for the engine's built-in components that the scripts touch: Camera, Canvas, CanvasGroup,
// AudioSource, AudioListener, Animator and ParticleSystem. They keep their state; nothing is drawn or heard.
namespace UnityEngine
{
    // Screen and world coordinates are the same here.
    public class Camera : Component
    {
        public static Camera main
        {
            get
            {
                foreach (var root in Engine.roots)
                {
                    var cam = root.GetComponentInChildren<Camera>();
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Canvas : Component
    {
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] string m_SortingLayerName = "Default";
        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    }

    public class CanvasGroup : Component
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    public class AudioSource : Component
    {
        [SerializeField] float m_Volume = 1f;
        [SerializeField] internal AudioClip clip;
        bool playing, paused;

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying => playing && !paused;
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    // No clips exist: Play records the state that would be playing.
    public class Animator : Component
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        internal string state;
        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public void Play(string stateName) => state = stateName;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
