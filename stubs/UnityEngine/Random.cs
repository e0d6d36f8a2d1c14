// Plain stand-in for the Unity engine (not rebuilt here): the seeded random generator (xorshift128).
using System;

namespace UnityEngine
{
    public static class Random
    {
        // The generator's whole state: saving it and setting it back replays the same sequence.
        [Serializable]
        public struct State
        {
            internal uint s0;
            internal uint s1;
            internal uint s2;
            internal uint s3;
        }

        static State s_State = Seeded(0);

        public static State state
        {
            get { return s_State; }
            set { s_State = value; }
        }

        static State Seeded(int seed)
        {
            State st = new State();
            st.s0 = (uint)seed;
            st.s1 = unchecked(st.s0 * 1812433253u + 1u);
            st.s2 = unchecked(st.s1 * 1812433253u + 1u);
            st.s3 = unchecked(st.s2 * 1812433253u + 1u);
            return st;
        }

        public static void InitState(int seed)
        {
            s_State = Seeded(seed);
        }

        // The state that a new start begins with.
        internal static void Reset()
        {
            s_State = Seeded(0);
        }

        static uint Next()
        {
            uint t = s_State.s0 ^ (s_State.s0 << 11);
            s_State.s0 = s_State.s1;
            s_State.s1 = s_State.s2;
            s_State.s2 = s_State.s3;
            s_State.s3 = s_State.s3 ^ (s_State.s3 >> 19) ^ t ^ (t >> 8);
            return s_State.s3;
        }

        // In [0, 1], both ends included.
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        // In [min, max], both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // In [min, max) when min < max; in (max, min] when max < min; min when they are equal.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return unchecked(min + (int)(Next() % (uint)(max - min)));
            }
            if (max < min)
            {
                return unchecked(min - (int)(Next() % (uint)(min - max)));
            }
            return min;
        }
    }
}
