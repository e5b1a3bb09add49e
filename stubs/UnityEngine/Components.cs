// Stand-in for the Unity engine's built-in components: animator, sprites, audio, particles, lines
// and the UI. No clips, sounds or particles exist; each keeps what the game set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>No clips exist, so a state stays current until another is played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        int state;

        public float speed = 1;

        /// <summary>The name of the last state played by name.</summary>
        public string stateName { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void Play(string stateName)
        {
            this.stateName = stateName;
            state = StringToHash(stateName);
        }

        public void Play(int stateNameHash) => state = stateNameHash;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = state };

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name)
                hash = unchecked(hash * 31 + c);
            return hash;
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;

        /// <summary>A one-unit sprite scaled by the object.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), 0));
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        AudioClip audioClip;

        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>A new clip stops the one playing.</summary>
        public AudioClip clip
        {
            get => audioClip;
            set
            {
                isPlaying &= audioClip == value;
                audioClip = value;
            }
        }

        public void Play() => isPlaying = true;
    }

    /// <summary>It has no particles: the host reports particle hits.</summary>
    public class ParticleSystem : Component
    {
        double playedAt = double.NegativeInfinity;

        public float duration = 1, startDelay;

        public bool isPlaying => Time.now < playedAt + startDelay + duration;

        public void Play(bool withChildren = true) => playedAt = Time.now;
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
        public bool interactable = true;
    }
}
