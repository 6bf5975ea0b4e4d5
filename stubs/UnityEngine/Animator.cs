// Stand-in for UnityEngine.Animator. There are no clips: each state lasts a set time and fires its animation
// events at set times, read from a data table per controller, the JSON file Resources/Animator/<controller>.json
// (loaded with Resources.Load<AnimatorController>("Animator/" + controller); `controller` is set by the host).
//
// Table shape (times in seconds; `defaultState` empty = the first state; `length` missing or <= 0 = 1 s):
//   {
//     "defaultState": "Idle",
//     "states": [
//       { "name": "Idle",    "length": 1.0, "loop": true,  "next": "",     "events": [] },
//       { "name": "Attack1", "length": 0.5, "loop": false, "next": "Idle",
//         "events": [ { "time": 0.2, "function": "Attack1" }, { "time": 0.45, "function": "EndAttack" } ] }
//     ],
//     "transitions": [ { "parameter": "ani", "value": 0, "state": "Idle" },
//                      { "parameter": "ani", "value": 5, "state": "Attack1" } ]
//   }
// - Each frame (Update, while enabled) the current state's time advances by Time.deltaTime; each event whose time
//   is crossed calls gameObject.SendMessage(function) (scripts on the Animator's own GameObject receive it).
// - At its end a looping state starts over (its events fire again); another goes to `next`, or holds its end.
// - Transitions are "any state" ones: SetInteger(parameter, value) enters `state` unless already in it.
// - Play(state) enters that state unless it is already the current one. An unknown state (or no table) lasts
//   1 s with no events.
// - Disabling the component pauses it; deactivating its GameObject resets it to the default state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorController : ScriptableObject
    {
        public string defaultState = "";
        public State[] states = new State[0];
        public Transition[] transitions = new Transition[0];

        [Serializable]
        public class State
        {
            public string name = "";
            public float length = Animator.DefaultLength;
            public bool loop;
            public string next = "";
            public StateEvent[] events = new StateEvent[0];
        }

        [Serializable]
        public class StateEvent
        {
            public float time;
            public string function = "";
        }

        [Serializable]
        public class Transition
        {
            public string parameter = "";
            public int value;
            public string state = "";
        }

        public State Find(string stateName) => states?.FirstOrDefault(s => s != null && s.name == stateName);
    }

    public sealed class Animator : Behaviour
    {
        public const float DefaultLength = 1f;

        // Names the table Resources/Animator/<controller>.json.
        public string controller = "";

        [NonSerialized] AnimatorController _table;
        [NonSerialized] bool _loaded;
        [NonSerialized] string _state;    // null until the animator first runs
        [NonSerialized] float _time;
        [NonSerialized] bool _atStart;    // events at the state's exact start time are still due
        [NonSerialized] int _changes;     // counts state changes, so an event that changes state stops the old one's events
        [NonSerialized] readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void Play(string stateName)
        {
            EnsureStarted();
            if (_state != stateName) Enter(stateName);
        }

        public void SetInteger(string name, int value)
        {
            EnsureStarted();
            _ints[name] = value;
            var t = _table?.transitions?.FirstOrDefault(x => x != null && x.parameter == name && x.value == value);
            if (t != null && _state != t.state) Enter(t.state);
        }

        public void SetFloat(string name, float value) => _floats[name] = value;

        void EnsureStarted()
        {
            if (!_loaded)
            {
                _loaded = true;
                if (!string.IsNullOrEmpty(controller)) _table = Resources.Load<AnimatorController>("Animator/" + controller);
            }
            if (_state == null)
            {
                var first = string.IsNullOrEmpty(_table?.defaultState) ? _table?.states?.FirstOrDefault()?.name : _table.defaultState;
                Enter(first ?? "");
            }
        }

        void Enter(string stateName)
        {
            _state = stateName ?? "";
            _time = 0;
            _atStart = true;
            _changes++;
        }

        void Update()
        {
            EnsureStarted();
            float dt = Time.deltaTime;
            for (int guard = 0; guard < 100; guard++)
            {
                var s = _table?.Find(_state);
                float length = s != null && s.length > 0 ? s.length : DefaultLength;
                float end = _time + dt;
                int changes = _changes;
                FireEvents(s, Math.Min(end, length));
                if (_changes != changes || !isActiveAndEnabled) return;
                if (end < length) { _time = end; return; }

                dt = end - length;
                if (s != null && s.loop) { _time = 0; _atStart = true; }
                else if (s != null && !string.IsNullOrEmpty(s.next)) Enter(s.next);
                else { _time = length; return; }
            }
        }

        // Fires the events of state s with a time in (_time, upTo], or [_time, upTo] when the state just began.
        void FireEvents(AnimatorController.State s, float upTo)
        {
            bool fromStart = _atStart;
            _atStart = false;
            if (s?.events == null) return;
            int changes = _changes;
            var due = s.events.Where(e => e != null && (e.time > _time || fromStart && e.time >= _time) && e.time <= upTo)
                              .OrderBy(e => e.time).ToList();
            foreach (var e in due)
            {
                if (_changes != changes || !isActiveAndEnabled) return;
                gameObject.SendMessage(e.function, null, SendMessageOptions.DontRequireReceiver);
            }
        }

        // A deactivated GameObject starts its Animator afresh (Unity rebinds it); a disabled component only pauses.
        void OnDisable()
        {
            if (gameObject.activeInHierarchy) return;
            _state = null;
            _changes++;
            _ints.Clear();
            _floats.Clear();
        }
    }
}
