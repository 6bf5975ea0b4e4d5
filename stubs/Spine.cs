// Stand-in for the Spine runtime (spine-csharp and spine-unity): skeleton animations with no art.
// An animation lasts a set time and raises its named events at set times, read from a data table per
// skeleton: Resources/Spine/<name>.json, loaded with Resources.Load<SkeletonDataAsset>("Spine/" + name).
// Table shape (the serialized fields of SkeletonDataAsset):
//   { "animations": [ { "name": "Attack", "duration": 0.8,
//                       "events": [ { "time": 0.4, "name": "EventAtk" } ] } ] }
// An animation missing from the table (or no table at all) lasts 1 s and has no events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        internal const float DefaultDuration = 1f;

        internal readonly string name;
        public float duration;
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    public class EventData
    {
        public string Name { get; }
        internal EventData(string name) => Name = name;
    }

    public class Event
    {
        public EventData Data { get; }
        internal readonly float time;

        internal Event(float time, EventData data)
        {
            this.time = time;
            Data = data;
        }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();

        internal void Add(Animation animation) => _animations[animation.name] = animation;

        // An animation the table does not list gets the default length and no events.
        public Animation FindAnimation(string animationName)
        {
            if (string.IsNullOrEmpty(animationName)) return null;
            if (!_animations.TryGetValue(animationName, out var animation))
                _animations[animationName] = animation = new Animation(animationName, Animation.DefaultDuration);
            return animation;
        }
    }

    public class TrackEntry
    {
        internal readonly Animation animation;
        internal readonly bool loop;
        internal float time;
        internal bool finished;

        internal TrackEntry(Animation animation, bool loop)
        {
            this.animation = animation;
            this.loop = loop;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;

        readonly Func<SkeletonData> _data;
        readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        // 'data' gives the skeleton's table when an animation starts (null: every animation is a default one).
        internal AnimationState(Func<SkeletonData> data) => _data = data;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (string.IsNullOrEmpty(animationName)) throw new ArgumentException("Animation name is empty.", nameof(animationName));
            var animation = _data?.Invoke()?.FindAnimation(animationName) ?? new Animation(animationName, Animation.DefaultDuration);
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            return _tracks[trackIndex] = new TrackEntry(animation, loop);
        }

        internal TrackEntry GetCurrent(int trackIndex) => trackIndex < _tracks.Count ? _tracks[trackIndex] : null;

        internal void ClearTracks() => _tracks.Clear();

        internal void Update(float delta)
        {
            if (delta <= 0) return;
            foreach (var entry in _tracks.ToArray())
                if (entry != null) Advance(entry, delta);
        }

        bool IsCurrent(TrackEntry entry) => _tracks.Contains(entry);

        // Moves the entry on by 'delta' seconds, raising each event whose time it crosses, Complete at the
        // end of each pass, and looping or stopping there. A handler that starts another animation on the
        // track ends this entry's run.
        void Advance(TrackEntry entry, float delta)
        {
            if (entry.finished) return;
            float from = entry.time, to = from + delta;
            while (true)
            {
                float duration = entry.animation.duration;
                bool atEnd = to >= duration;
                foreach (var e in entry.animation.events)
                {
                    if (e.time < from || (atEnd ? e.time > duration : e.time >= to)) continue;
                    Event?.Invoke(entry, e);
                    if (!IsCurrent(entry)) return;
                }
                if (!atEnd) { entry.time = to; return; }
                entry.time = duration;
                Complete?.Invoke(entry);
                if (!IsCurrent(entry)) return;
                if (!entry.loop) { entry.finished = true; return; }
                entry.time = 0;
                if (duration <= 0) return;
                from = 0;
                to -= duration;
            }
        }
    }
}

namespace Spine.Unity
{
    [Serializable]
    public class SpineEventKey
    {
        public float time;
        public string name;
    }

    [Serializable]
    public class SpineAnimationData
    {
        public string name;
        public float duration = Spine.Animation.DefaultDuration;
        public List<SpineEventKey> events = new List<SpineEventKey>();
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public List<SpineAnimationData> animations = new List<SpineAnimationData>();

        [NonSerialized] SkeletonData _data;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_data != null) return _data;
            _data = new SkeletonData();
            var eventData = new Dictionary<string, EventData>();
            foreach (var a in animations ?? new List<SpineAnimationData>())
            {
                if (string.IsNullOrEmpty(a?.name)) continue;
                var animation = new Spine.Animation(a.name, a.duration);
                foreach (var key in a.events ?? new List<SpineEventKey>())
                {
                    if (string.IsNullOrEmpty(key?.name)) continue;
                    if (!eventData.TryGetValue(key.name, out var data)) eventData[key.name] = data = new EventData(key.name);
                    animation.events.Add(new Spine.Event(key.time, data));
                }
                animation.events.Sort((x, y) => x.time.CompareTo(y.time));
                _data.Add(animation);
            }
            return _data;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        // Skins only change the art, which does not exist here.
        public string initialSkinName;

        internal SkeletonData Data => skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : null;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        // Runtime state: every instance makes its own (Instantiate skips [NonSerialized] fields).
        [NonSerialized] public Spine.AnimationState state;
        public bool loop;
        // The animation to start with (set through AnimationName; a prefab's value is copied to its clones).
        [SerializeField] string _animationName;
        [NonSerialized] bool _initialized;

        public SkeletonAnimation() => state = new Spine.AnimationState(() => Data);

        public string AnimationName
        {
            get => state.GetCurrent(0)?.animation.name;
            set
            {
                var current = state.GetCurrent(0);
                if (current != null && current.animation.name == value && current.loop && loop) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTracks();
                else state.SetAnimation(0, value, loop);
            }
        }

        // Rebuilds the skeleton: a new AnimationState starts from the starting animation, so handlers added
        // to the old state's Event and Complete are gone.
        public void Initialize(bool overwrite)
        {
            if (_initialized && !overwrite) return;
            _initialized = true;
            state = new Spine.AnimationState(() => Data);
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        void Awake() => Initialize(false);

        // Runs only while enabled, so disabling the component pauses the animation and its events.
        void Update() => state.Update(Time.deltaTime);
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] Spine.AnimationState _state;

        public SkeletonGraphic() =>
            _state = new Spine.AnimationState(() => skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : null);

        public Spine.AnimationState AnimationState => _state;

        void Update() => _state.Update(Time.deltaTime);
    }

    public abstract class SpineAttributeBase : PropertyAttribute
    {
        internal readonly string startsWith, dataField;
        internal readonly bool includeNone;

        protected SpineAttributeBase(string startsWith, string dataField, bool includeNone)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true)
            : base(startsWith, dataField, includeNone) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineEvent : SpineAttributeBase
    {
        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true)
            : base(startsWith, dataField, includeNone) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSkin : SpineAttributeBase
    {
        public SpineSkin(string startsWith = "", string dataField = "", bool includeNone = true)
            : base(startsWith, dataField, includeNone) { }
    }
}
