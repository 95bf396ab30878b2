/*
 * Stand-in for the publisher SDK: real-name verification. Fetching a device's status answers, on
 * a later frame, "not an adult, not verified". The global callbacks are only held: nothing here
 * verifies anyone or tracks play time, so they are never raised.
 */
using System;

namespace ByteDance.Union
{
    public abstract class LGAbsRealName
    {
        /// <summary>
        /// Would be raised when the anti-addiction limit is reached.
        /// </summary>
        public static Action AntiAddictionCallback;

        /// <summary>
        /// Would be raised with (isAdult, rewardInfo) after a player verifies.
        /// </summary>
        public static Action<bool, string> GlobalRealNameSuccessCallback;

        /// <summary>
        /// Would be raised with (errorCode, errorMessage) when verification fails.
        /// </summary>
        public static Action<int, string> GlobalRealNameFailCallback;

        /// <summary>
        /// Answers aSuccess(isAdult, isRealNameVerified) or aFail(errorCode, errorMessage).
        /// </summary>
        public abstract void FetchDeviceRealName(Action<bool, bool> aSuccess, Action<int, string> aFail);
    }

    public class LGAndroidRealName : LGAbsRealName
    {
        public override void FetchDeviceRealName(Action<bool, bool> aSuccess, Action<int, string> aFail)
        {
            MainThreadAnswer.Post(() => aSuccess(false, false));
        }
    }
}
