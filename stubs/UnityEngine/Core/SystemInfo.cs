// Stand-in for Unity's UnityEngine.SystemInfo: the device id comes from the FURFIGHT_DEVICE_ID setting.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("FURFIGHT_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "device-1" : id;
            }
        }

        public static string deviceModel => "Headless";
        public static string operatingSystem => "Linux (headless)";
    }
}
