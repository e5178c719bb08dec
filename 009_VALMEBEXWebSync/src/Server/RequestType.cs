/*
 * Handshake is zero, the default; values one to seven match MessageType's numbering.
 */
namespace VALMEBEX.WebSync.Server {
    enum RequestType {
        Handshake = 0x00,
        Connect = 0x01,
        Disconnect = 0x02,
        Bind = 0x03,
        Unbind = 0x04,
        Subscribe = 0x05,
        Unsubscribe = 0x06,
        Publish = 0x07,
    }
}
