/*
 * An IAsyncResult for a pending HTTP request that buffers outgoing messages and the request's
 * domain key. Messages are added while it is pending. SetCompleted marks it done and calls the
 * ASP.NET completion callback, and SendResponse writes the buffered messages through OutputWriter.
 * It has no wait handle and never reports synchronous completion.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using VALMEBEX.WebSync.Core;

namespace VALMEBEX.WebSync.Server
{
	internal class AsyncResult : IAsyncResult
	{
		private string _DomainKey;

		public List<Message> Messages { get; set; }
		private AsyncCallback Callback { get; set; }
		public string DomainKey
		{
			get { return _DomainKey; }
			set { _DomainKey = value.ToUpperInvariant(); }
		}

		internal AsyncResult(HttpContextBase context, AsyncCallback callback, object asyncState)
		{
			Context = context;
			Callback = callback;
			AsyncState = asyncState;
			Messages = new List<Message>();
			// The key comes from Context.Items first, then from the key query parameter, then from
			// the default, and the setter upper-cases it.
			DomainKey = ((Context.Items == null ? null : Context.Items["key"]) as string ?? Context.Request.QueryString["key"]) ?? Constants.DefaultDomainKey;
		}

		public void AddMessageToResult(Message message)
		{
			Messages.Add(message);
		}

		public void AddMessagesToResult(IEnumerable<Message> messages)
		{
			Messages.AddRange(messages);
		}

		public void SetCompleted()
		{
			IsCompleted = true;
			if (Callback != null)
			{
				Callback(this);
			}
		}

		public void SendResponse()
		{
			var json = Message.ToJsonMultiple(Messages.ToArray());
			if (Messages != null && Messages.Count > 0)
			{
				OutputWriter.Write(Context, json);
			}
		}

		public object AsyncState { get; set; }

		public WaitHandle AsyncWaitHandle
		{
			get { return null; }
		}

		public bool CompletedSynchronously
		{
			get { return false; }
		}

		public bool IsCompleted { get; set; }

		public HttpContextBase Context { get; set; }
	}
}
