/*
 * DdnsClass pairs an integer Result with one nested Device. That Device holds the Ddns text,
 * numeric type and link ids, LinkInfo, Passwd and Status. Neither class has any logic.
 */
namespace PrireRex.Model
{
    //用于记录DDNS穿透的二个类
    public class DdnsClass
    {
        public int Result { get; set; }
        public Device Device { get; set; }
    }

    /// <summary>
    /// 用于DDNS穿透
    /// </summary>
    public class Device
    {
        public string Ddns { get; set; }
        public int DeviceTypeId { get; set; }
        public int FactoryTypeId { get; set; }
        public string LinkInfo { get; set; }
        public int LinkTypeId { get; set; }
        public string Passwd { get; set; }
        public int Status { get; set; }
    }
}
