/*
 * Holds a numeric device identifier paired with a display name.
 */
using System;

namespace BediaNV
{
    public class AudioDeviceInfo
    {
        public Int16 DeviceID { get; set; }
        public String Name { get; set; }
    }
}
