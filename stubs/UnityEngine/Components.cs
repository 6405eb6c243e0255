// Stand-in for Unity's Camera, Canvas, CanvasGroup, Animator (+ AnimatorStateInfo, RuntimeAnimatorController,
// AnimationClip) and AudioSource. Nothing is rendered or heard: these hold their data. Animator remembers the
// state last played (a disabled object forgets it, as Unity resets the state); AudioSource's time runs with
// Time.unscaledTime while playing and playback ends at the clip's length.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public bool IsName(string name) => stateName != null && stateName == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private string state;

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state };

        private void OnDisable() { state = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        private bool playing;
        private float startedAt;  // Time.unscaledTime at which position 0 would have been
        private float position;   // position while stopped

        private float Length => clip != null ? clip.length : 0f;

        private float Elapsed => Time.unscaledTime - startedAt;

        private void Settle()
        {
            if (!playing) return;
            if (clip == null) { playing = false; position = 0f; return; }
            if (Elapsed >= Length) { playing = false; position = 0f; }
        }

        public bool isPlaying { get { Settle(); return playing; } }

        public float time
        {
            get
            {
                Settle();
                return playing ? Elapsed : position;
            }
            set
            {
                float t = Mathf.Clamp(value, 0f, Length);
                position = t;
                if (playing) startedAt = Time.unscaledTime - t;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            float from = playing ? 0f : position;
            playing = true;
            startedAt = Time.unscaledTime - from;
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
        }
    }
}
