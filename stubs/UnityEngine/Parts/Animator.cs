// Stand-in for the Unity engine (UnityEngine): an animator's parameters and played state as data (nothing animates).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        string _state;

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object v) && v is bool b && b;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => _state = stateName;

        // The played state, then the parameters that are set (bools by name when true).
        public override string ToString()
        {
            IEnumerable<string> set = _parameters.Where(p => !(p.Value is bool b) || b)
                .Select(p => p.Value is bool ? p.Key : p.Key + "=" + p.Value);
            return string.Join(" ", new[] { _state }.Concat(set).Where(s => s != null));
        }
    }
}
