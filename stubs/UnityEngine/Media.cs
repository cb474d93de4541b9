// A plain stand-in for the Unity engine: rendering, animation and sound. There is no device, so
// these keep what they are given.
using System.Collections.Generic;

namespace UnityEngine {

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        /// <summary>No sound device: nothing is played.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class MaterialPropertyBlock {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();

        public void AddColor(string name, Color value) { colors[name] = value; }
        public void AddFloat(string name, float value) { floats[name] = value; }
        public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
        public float GetFloat(string name) { float f; floats.TryGetValue(name, out f); return f; }

        internal void CopyTo(MaterialPropertyBlock other) {
            other.colors = new Dictionary<string, Color>(colors);
            other.floats = new Dictionary<string, float>(floats);
        }
    }

    public class Renderer : Component {
        MaterialPropertyBlock block = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock dest) { block.CopyTo(dest); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { properties.CopyTo(block); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class SpriteRenderer : Renderer {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly List<string> triggers = new List<string>();
        internal string state;

        /// <summary>
        /// Triggers pile up here and none is ever cleared, unlike Unity, where the transition that
        /// uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        /// <summary>
        /// Only the name is stored, whereas Unity switches the state machine to that state.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
    }

    public struct Keyframe {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Evaluates linearly between its keys, holding the end values outside them.</summary>
    public class AnimationCurve {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Unity shapes each span between keys with the keys' tangents, so its values there can
        /// differ from this straight blend.
        /// </summary>
        public float Evaluate(float time) {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
