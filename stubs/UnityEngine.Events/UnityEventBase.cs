// Plain stand-in for the Unity engine (not rebuilt here): the listener list shared by the UnityEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        private protected void AddCall(Delegate call)
        {
            m_Calls.Add(call);
        }

        private protected void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        /// <summary>
        /// A copy, so a listener that adds or removes listeners does not disturb this invocation.
        /// </summary>
        private protected Delegate[] Calls()
        {
            return m_Calls.ToArray();
        }
    }
}
