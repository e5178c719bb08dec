/*
 * Five internal checker modes numbered from one, so a zero default matches none.
 */
namespace VALMEBEX.WebSync.Core {
    enum JsonCheckerMode {
        Array = 0x01,
        Done = 0x02,
        Key = 0x03,
        Object = 0x04,
        String = 0x05,
    }
}
