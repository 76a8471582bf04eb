// Stand-in for UnityEngine.Pool.ObjectPool<T>: create, get, release, destroy past maxSize; the
// collection check throws on a second release of the same object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ObjectPool<T> where T : class
    {
        private readonly Stack<T> inactive;
        private readonly Func<T> createFunc;
        private readonly Action<T> actionOnGet, actionOnRelease, actionOnDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        /// <summary>
        /// A null createFunc or a maxSize of zero or less is accepted here, while Unity's
        /// constructor throws for each.
        /// </summary>
        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            inactive = new Stack<T>(defaultCapacity);
            (this.createFunc, this.actionOnGet, this.actionOnRelease, this.actionOnDestroy) = (createFunc, actionOnGet, actionOnRelease, actionOnDestroy);
            (this.collectionCheck, this.maxSize) = (collectionCheck, maxSize);
        }

        public T Get()
        {
            var element = inactive.Count == 0 ? createFunc() : inactive.Pop();
            actionOnGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            if (collectionCheck && inactive.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            actionOnRelease?.Invoke(element);
            if (inactive.Count < maxSize) inactive.Push(element);
            else actionOnDestroy?.Invoke(element);
        }
    }
}
