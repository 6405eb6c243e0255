// Stand-in for Unity's Camera, Canvas, CanvasGroup, Animator (+ AnimatorStateInfo, RuntimeAnimatorController,
// AnimationClip) and AudioSource. Nothing is rendered or heard: these hold their data. Animator remembers the
// state last played (a disabled object forgets it, as Unity resets the state); AudioSource's time runs with
// Time.unscaledTime while playing and playback ends at the clip's length unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public bool orthographic;
        public float depth;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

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
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public float scaleFactor = 1f;
        public float referencePixelsPerUnit = 100f;
        public int sortingOrder;
        public bool overrideSorting;
        public bool pixelPerfect;
        public Camera worldCamera;

        public bool isRootCanvas => rootCanvas == this;

        /// <summary>The top-most Canvas among this object and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float stateLength;
        internal float elapsed;
        public bool IsName(string name) => stateName != null && stateName == name;
        public int shortNameHash => stateName == null ? 0 : Animator.StringToHash(stateName);
        public float length => stateLength;
        public float normalizedTime => stateLength > 0f ? elapsed / stateLength : 1f;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        private string state;
        private float stateStart;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateStart = Time.time - normalizedTime * ClipLength(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { stateName = state, stateLength = ClipLength(state), elapsed = (Time.time - stateStart) * speed };

        private float ClipLength(string name)
        {
            if (name != null && runtimeAnimatorController != null)
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                    if (clip != null && clip.name == name) return clip.length;
            return 0f;
        }

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void Rebind() { state = null; }

        public static int StringToHash(string name)
        {
            unchecked { int h = 0; foreach (char c in name) h = h * 31 + c; return h; }
        }

        private void OnDisable() { state = null; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        private bool playing;
        private bool paused;
        private float startedAt;  // Time.unscaledTime at which position 0 would have been
        private float position;   // position while stopped or paused

        private float Length => clip != null ? clip.length : 0f;

        private float Elapsed => Time.unscaledTime - startedAt;

        private void Settle()
        {
            if (!playing || paused) return;
            if (clip == null) { playing = false; position = 0f; return; }
            if (!loop && Elapsed >= Length) { playing = false; position = 0f; }
        }

        public bool isPlaying { get { Settle(); return playing && !paused; } }

        public float time
        {
            get
            {
                Settle();
                if (!playing) return position;
                if (paused) return position;
                float t = Elapsed;
                return loop && Length > 0f ? t % Length : t;
            }
            set
            {
                float t = Mathf.Clamp(value, 0f, Length);
                position = t;
                if (playing && !paused) startedAt = Time.unscaledTime - t;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            float from = playing ? 0f : position;
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime - from;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            position = time;
            paused = true;
        }

        public void UnPause()
        {
            if (!playing || !paused) return;
            paused = false;
            startedAt = Time.unscaledTime - position;
        }

        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }
}
