// Unity stand-in: Animator (keeps its parameters and the state it was told to play; a state lasts 1 s at speed 1) and AnimatorStateInfo
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The missing art's states have no known length: each counts as one second.
        const float StateLength = 1f;

        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string stateName = "";
        float stateStart;          // normalized time at playStart
        float playStart;           // Time.time when the state (or the current speed) began
        float currentSpeed = 1f;

        float Now => stateStart + (Time.time - playStart) * currentSpeed / StateLength;

        public float speed
        {
            get => currentSpeed;
            set
            {
                stateStart = Now;
                playStart = Time.time;
                currentSpeed = value;
            }
        }

        public void SetInteger(string name, int value) => integers[name] = value;

        // A trigger stays set until a transition (the missing controller's) or ResetTrigger uses it.
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            stateStart = normalizedTime;
            playStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(Now);
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float normalizedTime) { this.normalizedTime = normalizedTime; }

        // Whole part: loops done; fraction: progress through the state.
        public float normalizedTime { get; }
    }
}
