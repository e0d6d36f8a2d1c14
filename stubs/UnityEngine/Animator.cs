// Plain stand-in for the Unity engine (not rebuilt here): animators as records (the state asked for and the bools).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string m_State;
        float m_StateTime;
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        /// <summary>The state last passed to Play (null before), for the host and the tests.</summary>
        public string currentState
        {
            get { return m_State; }
        }

        /// <summary>The normalized time the current state was started at (0 if Play was not given one).</summary>
        public float currentStateTime
        {
            get { return m_StateTime; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State = stateName;
            m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        /// <summary>The bool last set under that name; false if none was.</summary>
        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }
    }
}
