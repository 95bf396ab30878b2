/*
 * Stand-in for Unity's UnityEvent family: a list of listeners called in the order they were
 * added. Invoke calls the listeners present when it starts, so a listener may add or remove
 * listeners (itself included) while it runs. Listeners are runtime state: a copied component
 * gets a fresh, empty event.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 aArg0);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> mListeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }

        protected void AddCall(Delegate aListener)
        {
            mListeners.Add(aListener);
        }

        /// <summary>
        /// Removes every registration of aListener.
        /// </summary>
        protected void RemoveCall(Delegate aListener)
        {
            mListeners.RemoveAll(tListener => tListener.Equals(aListener));
        }

        protected Delegate[] GetCallsSnapshot()
        {
            return mListeners.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction aCall)
        {
            AddCall(aCall);
        }

        public void RemoveListener(UnityAction aCall)
        {
            RemoveCall(aCall);
        }

        public void Invoke()
        {
            foreach (Delegate tListener in GetCallsSnapshot())
            {
                ((UnityAction)tListener)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> aCall)
        {
            AddCall(aCall);
        }

        public void RemoveListener(UnityAction<T0> aCall)
        {
            RemoveCall(aCall);
        }

        public void Invoke(T0 aArg0)
        {
            foreach (Delegate tListener in GetCallsSnapshot())
            {
                ((UnityAction<T0>)tListener)(aArg0);
            }
        }
    }
}
