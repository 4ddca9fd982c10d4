// Stand-in for the Unity engine's Animator: keeps parameters and the name of the current state; no clips,
// no state machine (animation events come from the host by SendMessage).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        // First state ever set (by the host or the first Play/CrossFade); Rebind returns to it.
        public string initialState;
        string currentState;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();

        public string CurrentState
        {
            get { return currentState ?? initialState ?? "Entry"; }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // A trigger reads as true from SetTrigger until ResetTrigger.
        public bool GetBool(string name)
        {
            bool v;
            if (bools.TryGetValue(name, out v))
            {
                return v;
            }
            return triggers.TryGetValue(name, out v) && v;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int v;
            return ints.TryGetValue(name, out v) ? v : 0;
        }

        public void SetTrigger(string name)
        {
            triggers[name] = true;
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (initialState == null)
            {
                initialState = stateName;
            }
            currentState = stateName;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        // Clears every parameter and goes back to the first state.
        public void Rebind()
        {
            bools.Clear();
            triggers.Clear();
            floats.Clear();
            ints.Clear();
            currentState = null;
        }
    }
}
