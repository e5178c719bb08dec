/*
 * Three internal string kinds numbered from one; the zero default matches none.
 */
namespace VALMEBEX.WebSync.Core {
    enum StringType {
        None = 0x01,
        Single = 0x02,
        Double = 0x03,
    }
}
