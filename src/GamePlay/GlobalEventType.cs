/*
 * Hands out event IDs from a counter. Static initializers run in declaration order, so
 * AUCTION_STATE_CHANGE gets 1 and CURRENCYUPDATE gets 9, and 0 is never used.
 */
namespace GamePlay
{
    public static class GlobalEventType
    {
        private static int eventID = 0;

        private static int GetNextID()
        {
            return ++eventID;
        }

        /// <summary>
        /// Inserting a field here shifts the ID of every field below it.
        /// </summary>
        public static int AUCTION_STATE_CHANGE = GetNextID();
        public static int AUCTION_SELECT_READY_ITEM = GetNextID();
        public static int AUCTION_USE_SKILL = GetNextID();
        public static int AUCTION_NEW_BID_ROUND = GetNextID();
        public static int AUCTION_BID = GetNextID();
        public static int AUCTION_DEAL = GetNextID();
        public static int EMPLOYEE_SHOW_TYPE_CHANGE = GetNextID();
        public static int EMPLOYEE_RECRUIT = GetNextID();
        public static int CURRENCYUPDATE = GetNextID();
    }
}
