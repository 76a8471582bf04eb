// Stand-in for Animancer: AnimancerComponent.Play(clip) gives a state that can be awaited until the
// clip has played its length (or another clip took its place), and the pooled StringBuilders.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Animancer
{
    public class AnimancerComponent : MonoBehaviour
    {
        private AnimancerState current;

        /// <summary>Plays the clip from its start unless it is already playing.</summary>
        public AnimancerState Play(AnimationClip clip)
        {
            if (current == null || current.Clip != clip || !current.IsPlaying) current = new AnimancerState(this, clip);
            return current;
        }

        internal bool IsCurrent(AnimancerState state) => this && current == state;
    }

    public class AnimancerState
    {
        private readonly AnimancerComponent owner;
        private readonly float endTime;

        internal AnimancerState(AnimancerComponent owner, AnimationClip clip)
        {
            (this.owner, Clip) = (owner, clip);
            endTime = Time.time + (clip ? clip.length : 0);
        }

        public AnimationClip Clip { get; }
        public bool IsPlaying => owner.IsCurrent(this) && Time.time < endTime - 1e-4f;

        public TaskAwaiter GetAwaiter()
        {
            var source = new TaskCompletionSource();
            Loop.pollers.Add(() => !IsPlaying && source.TrySetResult());
            return source.Task.GetAwaiter();
        }
    }

    public class StringBuilderPool
    {
        public static readonly StringBuilderPool Instance = new StringBuilderPool();
        private readonly Stack<StringBuilder> pool = new Stack<StringBuilder>();

        public StringBuilder Acquire() => pool.Count > 0 ? pool.Pop() : new StringBuilder();

        internal void Release(StringBuilder builder)
        {
            builder.Clear();
            pool.Push(builder);
        }
    }

    public static class StringBuilderExtensions
    {
        /// <summary>Returns the text and gives the builder back to the pool.</summary>
        public static string ReleaseToString(this StringBuilder builder)
        {
            var text = builder.ToString();
            StringBuilderPool.Instance.Release(builder);
            return text;
        }
    }
}
