namespace PrireRex.Model
{
    /// <summary>
    /// 0:代表Dyne设备
    /// 1:代表KL设备
    /// 2:代表海信设备
    /// 3:代表VStar设备
    /// 4:代表大华
    /// 5:代表组播设备，普通组播规则，为便于添加新类型，请将设备类型编号往后设置
    /// 6:代表组播设备 V2版
    /// 7:代表海康设备
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// Implicit values 0 to 7 match the summary. Add new members only at the end.
        /// </summary>
        Dyne,
        Klv,
        Hx,
        VStar,
        Dh,
        MultiCast,
        MultiCastV2,
        Hk
    }
}
