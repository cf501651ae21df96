// Unity stand-in: Animation (legacy clips by name; Play/Stop/Sample) and AnimationState (time advancing while playing, enabled)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        // The art's clips are missing: a state is made for a clip the first time it is asked for by name.
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = states.Find(s => s.name == name);
                if (state == null)
                {
                    state = new AnimationState(name);
                    states.Add(state);
                }
                return state;
            }
        }

        // Plays the default clip: the first clip the game asked for (the art's single clip), else an unnamed one.
        // A clip already playing goes on from where it is, as in Unity.
        public bool Play()
        {
            AnimationState clip = states.Count > 0 ? states[0] : this[""];
            foreach (AnimationState s in states) if (s != clip) s.enabled = false;
            clip.enabled = true;
            return true;
        }

        // Stops every clip and rewinds it.
        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        // Samples the clips at their current time; the missing clips carry no curves, so nothing moves.
        public void Sample() { }
    }

    // An enabled state plays: its time advances with the frames; disabled, its time holds (as in Unity).
    public class AnimationState
    {
        bool isEnabled;
        float baseTime;
        float since;       // Time.time when baseTime was taken

        internal AnimationState(string name) { this.name = name; }

        internal string name { get; }

        public float time
        {
            get => isEnabled ? baseTime + (Time.time - since) : baseTime;
            set { baseTime = value; since = Time.time; }
        }

        public bool enabled
        {
            get => isEnabled;
            set
            {
                baseTime = time;
                since = Time.time;
                isEnabled = value;
            }
        }
    }
}
