// Stand-in for Unity's Animator and AnimatorStateInfo (plain replacement for the engine; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int hash;
        internal AnimatorStateInfo(int _hash, float _length, float _normalizedTime)
        {
            hash = _hash; length = _length; normalizedTime = _normalizedTime;
        }
        public float length { get; }
        public float normalizedTime { get; }
        public int fullPathHash => hash;
    }

    // No clips: keeps the state last played (each lasting stateLength seconds) and the parameters
    // (triggers stay set; GetBool reads them).
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        private float startTime, startOffset;

        [SerializeField] private float m_Speed = 1f;
        public float speed { get => m_Speed; set => m_Speed = value; }
        public float stateLength = 1f;
        public string currentStateName { get; private set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char ch in name ?? "") h = (h ^ ch) * 16777619;
                names[h] = name;
                return h;
            }
        }

        // A normalizedTime of -infinity keeps a state that is already playing.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime) && stateName == currentStateName) return;
            StringToHash(stateName);
            currentStateName = stateName;
            startTime = Time.time;
            startOffset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// A hash that StringToHash has not produced during this run is ignored, because the state
        /// name is looked up from strings already hashed, whereas Unity plays a state from its hash
        /// alone.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string n;
            names.TryGetValue(stateNameHash, out n);
            if (n != null) Play(n, layer, normalizedTime);
        }

        /// <summary>
        /// The layer index is ignored and the whole Animator keeps one state, whereas Unity keeps a
        /// state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float t = startOffset + (Time.time - startTime) * m_Speed / stateLength;
            return new AnimatorStateInfo(currentStateName == null ? 0 : StringToHash(currentStateName), stateLength, t);
        }

        public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
        public void SetTrigger(int id) => parameters[id] = true;
        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => parameters.TryGetValue(StringToHash(name), out object v) && v is float f ? f : 0f;
    }
}
