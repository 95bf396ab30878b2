/*
 * Stand-in for the publisher SDK: its built-in information pages. There are no pages here; each
 * call prints which page would open.
 */
using System;

namespace ByteDance.Union.LGSDKDevKit
{
    public static class DevKitBaseService
    {
        public static void FetchAgeLimitTips()
        {
            Console.WriteLine("[SDK] opens the age rating page");
        }

        public static void OpenUserProtocol()
        {
            Console.WriteLine("[SDK] opens the user agreement page");
        }

        public static void OpenPrivacyProtocol()
        {
            Console.WriteLine("[SDK] opens the privacy policy page");
        }

        public static void OpenIdentifyProtocol()
        {
            Console.WriteLine("[SDK] opens the identity verification page");
        }
    }
}
