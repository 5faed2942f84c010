// Stand-in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline): playables hold their behaviour, no timeline runs.
using System;
using System.Reflection;

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }

    public class PlayableBehaviour : IPlayableBehaviour { }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public struct PlayableGraph
    {
        /// <summary>
        /// The graph is an empty value and nothing is ever evaluated, unlike Unity, where a graph
        /// drives its playables each frame.
        /// </summary>
        public static PlayableGraph Create() => new PlayableGraph();
    }

    public struct Playable
    {
        internal object behaviour;
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        T behaviour;

        // Holds a copy of the template, as Unity does.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            var copy = new T();
            if (template != null)
                foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(copy, f.GetValue(template));
            return new ScriptPlayable<T> { behaviour = copy };
        }

        public T GetBehaviour() => behaviour;
        public static implicit operator Playable(ScriptPlayable<T> p) => new Playable { behaviour = p.behaviour };
        public static explicit operator ScriptPlayable<T>(Playable p) => new ScriptPlayable<T> { behaviour = (T)p.behaviour };
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0 }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }
}
