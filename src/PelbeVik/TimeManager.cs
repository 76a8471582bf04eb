/*
 * Delay wraps UniTask.Delay with a cancellation token. RunFixedUpdateAct queues a repeating action
 * that FixedUpdate counts down and runs. The handle it returns stops the action when disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace PelbeVik {
    public class TimeManager : Singleton<TimeManager>
    {
        private List<FixedAct> _acts = new List<FixedAct>();

        public UniTask Delay(float seconds, CancellationToken token) {
            return UniTask.Delay(TimeSpan.FromSeconds(seconds), cancellationToken: token);
        }

        /// <summary>
        /// After delay, calls act every interval seconds on FixedUpdate, times times, until disposed
        /// or the owner is destroyed.
        /// </summary>
        public IDisposable RunFixedUpdateAct(Action act, GameObject owner, float interval, float delay, int times) {
            // The first call comes after the delay, and each later call comes one interval after
            // the previous one.
            var fixedAct = new FixedAct { act = act, owner = owner, interval = interval, wait = delay, times = times };
            _acts.Add(fixedAct);
            return fixedAct;
        }

        void FixedUpdate() {
            // Iterates over a copy, so an action may queue or dispose actions without breaking the
            // loop.
            foreach(var a in _acts.ToArray()) {
                // An action is dropped once its count is spent, it is disposed, or its owner is
                // destroyed.
                if(a.times <= 0 || a.owner == null) {
                    _acts.Remove(a);
                    continue;
                }
                a.wait -= Time.fixedDeltaTime;
                // The small tolerance keeps float rounding from delaying a call by a whole step.
                // For example, an interval of 0.5 at a 0.02 step should fire after 25 steps even
                // if the sum leaves a tiny positive remainder.
                if(a.wait > 0.0001f) {
                    continue;
                }
                // Adding the interval, rather than setting it, carries any overshoot into the next
                // wait.
                a.wait += a.interval;
                a.times--;
                a.act();
            }
        }

        private class FixedAct : IDisposable
        {
            public Action act;
            public GameObject owner;
            public float interval;
            public float wait;
            public int times;

            public void Dispose() {
                // Disposal only zeroes the count, and the next FixedUpdate removes the action.
                times = 0;
            }
        }
    }
}
