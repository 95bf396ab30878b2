/*
 * Stand-in for Unity's Animator: no animation plays; the integer parameters the game sets are
 * kept, and GetInteger reads them back (0 for one never set, as Unity gives for a missing one).
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> mIntegers = new Dictionary<string, int>();

        public void SetInteger(string aName, int aValue)
        {
            mIntegers[aName] = aValue;
        }

        public int GetInteger(string aName)
        {
            int tValue;
            mIntegers.TryGetValue(aName, out tValue);
            return tValue;
        }
    }
}
