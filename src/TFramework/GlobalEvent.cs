/*
 * Global event hub: handlers are kept per event ID and called in the order they were added.
 * Dispatch runs over a copy of the handler list, so a handler may add or remove handlers while a
 * dispatch runs; a handler removed during a dispatch is not called by it afterwards.
 */
using System.Collections.Generic;


namespace TFramework
{
    public delegate void GlobalEventHandler(params object[] args);


    /// <summary>
    /// 全局事件
    /// </summary>
    public static class GlobalEvent
    {
        private static Dictionary<int, List<GlobalEventHandler>> mHandlers = new Dictionary<int, List<GlobalEventHandler>>();   //事件表


        public static void Add(int aEventID, GlobalEventHandler aHandler)
        {
            List<GlobalEventHandler> tList;
            if (!mHandlers.TryGetValue(aEventID, out tList))
            {
                tList = new List<GlobalEventHandler>();
                mHandlers.Add(aEventID, tList);
            }
            tList.Add(aHandler);
        }


        public static void RemoveEvent(int aEventID, GlobalEventHandler aHandler)
        {
            List<GlobalEventHandler> tList;
            if (mHandlers.TryGetValue(aEventID, out tList))
                tList.Remove(aHandler);
        }


        public static void Dispatch(int aEventID, params object[] aArgs)
        {
            List<GlobalEventHandler> tList;
            if (!mHandlers.TryGetValue(aEventID, out tList))
                return;

            foreach (GlobalEventHandler tHandler in tList.ToArray())
            {
                // Skips a handler that an earlier one removed during this dispatch.
                if (tList.Contains(tHandler))
                    tHandler(aArgs);
            }
        }

    } /* class GlobalEvent */
} /* namespace TFramework */
