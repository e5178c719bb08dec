/*
 * Lists four DDNS-related device states, numbered 0 to 3 in declaration order.
 */
namespace PrireRex.Model
{
    /// <summary>
    /// DDNS状态
    /// </summary>
    public enum DdnsState
    {
        DeviceIsOnline,
        DeviceIsOffline,
        DdnsIsDown,
        DeviceNotInDdns
    }
}
