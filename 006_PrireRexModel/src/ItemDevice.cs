/*
 * Holds one device-list entry as settable properties with no logic. Apart from the two DateTime
 * values, every field is a string or an int, including CameraType, DeviceType and the status
 * fields.
 */
using System;

namespace PrireRex.Model
{
    /// <summary>
    /// 设备列表
    /// </summary>
    public class ItemDevice
    {
        public int AccessType { get; set; }

        /// <summary>
        /// An unset DateTime reads as DateTime.MinValue, so a missing date cannot be told apart
        /// from that value.
        /// </summary>
        public DateTime ActiveDate { get; set; }

        public string CameraBelongTo { get; set; }

        public string CameraIn { get; set; }

        public string CameraNickName { get; set; }

        public string CameraServerUrl { get; set; }

        public string CameraType { get; set; }

        public DateTime DeactiveDate { get; set; }

        public string EquipAdmin { get; set; }

        public string EquipPass { get; set; }

        public string InPassword { get; set; }

        public string IsForward { get; set; }

        public int LinkedType { get; set; }

        public string SAccesCode { get; set; }

        public int Status { get; set; }

        public string SupportService { get; set; }

        public string WanIp { get; set; }

        public int OnlineStatus { get; set; }

        public string DeviceType { get; set; }

        public string LinkType { get; set; }

        public string LinkInfo { get; set; }

        public int iDeployStatues { get; set; }//布防状态 1布防，0未布防 默认0
    }
}
