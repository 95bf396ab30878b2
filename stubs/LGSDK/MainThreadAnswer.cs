/*
 * Stand-in for the publisher SDK: how its answers reach the game. A real SDK answers from the
 * network some time later; this one posts each answer to the engine's main-thread
 * SynchronizationContext (the context current where the call is made) and posts it once more from
 * there, so the answer runs inside a later frame, never inside the call.
 */
using System;
using System.Threading;

namespace ByteDance.Union
{
    internal static class MainThreadAnswer
    {
        public static void Post(Action aAnswer)
        {
            SynchronizationContext tContext = SynchronizationContext.Current;
            if (tContext == null)
            {
                throw new InvalidOperationException("The SDK needs the engine's main-thread SynchronizationContext to answer on.");
            }
            tContext.Post(tFirst => tContext.Post(tSecond => aAnswer(), null), null);
        }
    }
}
