// Stand-in for Cysharp's UniTask: an awaitable task type for async methods, driven by the frame
// loop (Delay counts game time, WaitUntil and Yield check once a frame), and awaiters for Unity's
// AsyncOperation and Addressables' handles. Continuations run on the loop's one thread.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Only three of UniTask's PlayerLoopTiming values.
    /// </summary>
    public enum PlayerLoopTiming { FixedUpdate, Update, LastPostLateUpdate }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly Task task;
        internal UniTask(Task task) { this.task = task; }

        public TaskAwaiter GetAwaiter() => (task ?? Task.CompletedTask).GetAwaiter();

        /// <summary>Done when the predicate holds at a frame's check; canceled by the token.</summary>
        private static UniTask Poll(Func<bool> done, CancellationToken cancellationToken)
        {
            var source = new TaskCompletionSource();
            Loop.pollers.Add(() =>
            {
                if (cancellationToken.IsCancellationRequested) return source.TrySetCanceled(cancellationToken);
                return done() && source.TrySetResult();
            });
            return new UniTask(source.Task);
        }

        /// <summary>
        /// The timing argument is ignored: the task completes at the next pass over the pollers,
        /// which runs after Update. UniTask resumes at the timing it is given.
        /// </summary>
        public static UniTask Yield(PlayerLoopTiming timing) => Poll(() => true, default);

        public static UniTask Delay(TimeSpan delayTimeSpan, CancellationToken cancellationToken = default)
        {
            var end = Time.time + (float)delayTimeSpan.TotalSeconds;
            return Poll(() => Time.time >= end - 1e-4f, cancellationToken);
        }

        /// <summary>
        /// The timing argument is ignored here too; the predicate is checked once per Step after
        /// Update, where UniTask checks it at the given timing.
        /// </summary>
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default) => Poll(predicate, cancellationToken);
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private AsyncTaskMethodBuilder builder;

        public static AsyncUniTaskMethodBuilder Create() => new AsyncUniTaskMethodBuilder { builder = AsyncTaskMethodBuilder.Create() };
        public UniTask Task => new UniTask(builder.Task);
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => builder.Start(ref stateMachine);
        public void SetStateMachine(IAsyncStateMachine stateMachine) => builder.SetStateMachine(stateMachine);
        public void SetResult() => builder.SetResult();
        public void SetException(Exception exception) => builder.SetException(exception);

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine => builder.AwaitOnCompleted(ref awaiter, ref stateMachine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine => builder.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
    }

    public static class UniTaskExtensions
    {
        /// <summary>Runs the task without awaiting it; an exception other than a cancel is logged.</summary>
        public static async void Forget(this UniTask task)
        {
            try { await task; }
            catch (OperationCanceledException) { }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static TaskAwaiter GetAwaiter(this AsyncOperation operation)
        {
            var source = new TaskCompletionSource();
            if (operation.isDone) source.SetResult();
            else operation.completed += _ => source.TrySetResult();
            return source.Task.GetAwaiter();
        }

        public static TaskAwaiter<T> GetAwaiter<T>(this AsyncOperationHandle<T> handle)
        {
            var source = new TaskCompletionSource<T>();
            handle.Completed += h => source.TrySetResult(h.Result);
            return source.Task.GetAwaiter();
        }
    }
}
