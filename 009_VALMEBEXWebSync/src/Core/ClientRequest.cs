/*
 * Plain data holders: ClientRequest pairs an outgoing Message with its callback and caller state,
 * and ClientSendState groups a batch of them for one send.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace VALMEBEX.WebSync.Core
{
	internal class ClientRequest
	{
		public Message Message { get; set; }
		public SingleCallback<ClientResponseArgs> Callback { get; set; }
		public object State { get; set; }
	}

	internal class ClientSendState
	{
		public ClientRequest[] Requests { get; set; }
		public Dictionary<string, ClientRequest> RequestMapping { get; set; }
		public bool Stream { get; set; }
	}
}
