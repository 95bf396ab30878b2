/*
 * Stand-in for the publisher SDK: start-up. Init always succeeds and answers, on a later frame,
 * with this device's ID: made once from a Guid and kept in a small file beside the program
 * (deviceid.txt), so it stays the same from one start to the next.
 */
using System;
using System.IO;

namespace ByteDance.Union
{
    public class LGInitSuccessInfo
    {
        public string DeviceID;
    }

    public static class LGSDKCore
    {
        private const string DeviceIDFileName = "deviceid.txt";

        private static string mDeviceID;

        public static void Init(Action<LGInitSuccessInfo> aSuccess, Action<int, string> aFail)
        {
            LGInitSuccessInfo tInfo = new LGInitSuccessInfo();
            tInfo.DeviceID = GetDeviceID();
            MainThreadAnswer.Post(() => aSuccess(tInfo));
        }

        /// <summary>
        /// Reads the kept ID, or makes and keeps a new one; if the file cannot be written the ID
        /// still lasts until the program ends.
        /// </summary>
        private static string GetDeviceID()
        {
            if (mDeviceID != null)
            {
                return mDeviceID;
            }
            string tPath = Path.Combine(AppContext.BaseDirectory, DeviceIDFileName);
            if (File.Exists(tPath))
            {
                string tKept = File.ReadAllText(tPath).Trim();
                if (tKept.Length > 0)
                {
                    mDeviceID = tKept;
                    return mDeviceID;
                }
            }
            mDeviceID = Guid.NewGuid().ToString("N");
            try
            {
                File.WriteAllText(tPath, mDeviceID);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return mDeviceID;
        }
    }
}
