// Stand-in host's hook on the project's own push server (009 RequestHandler, request.ashx): the
// server finds [WebSyncEvent] methods in the assemblies of the app it runs in. This one answers each
// handshake with the id of the client it saw connect, in the extension "cloud.connected".
using VALMEBEX.WebSync.Core;
using VALMEBEX.WebSync.Server;

namespace Cloud
{
    public static class PushEvents
    {
        [WebSyncEvent(EventType.AfterConnect)]
        public static void AfterConnect(object sender, WebSyncEventArgs e)
        {
            if (e.Client == null)
                return;
            foreach (Message message in e.Messages)
                message.SetExtensionValueJson("cloud.connected", Json.Serialize(e.Client.Id));
        }
    }
}
