// Stand-in for Unity's Animator (Unity can't be had here): the controller's parameters by name and
// type, their bool values, and the state last played by name. The animation itself is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;

        // The controller's parameters, as the example and tests give them (a Bool starts false).
        public void AddParameter(string name, AnimatorControllerParameterType type) =>
            parameters.Add(new AnimatorControllerParameter { name = name, type = type });

        public int parameterCount => parameters.Count;
        public AnimatorControllerParameter GetParameter(int index) => parameters[index];

        public void SetBool(string name, bool value)
        {
            if (parameters.Exists(p => p.name == name)) bools[name] = value;
            else Debug.LogWarning($"Parameter '{name}' does not exist.");
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        public void Play(string stateName) => state = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }
}
