namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	#region Events

	/// <summary>
	/// Provides information for the events a client raises around its requests. Setting
	/// <see cref="Cancel"/> stops the request (before) or its callbacks (after).
	/// </summary>
	public abstract class ClientEventArgs
	{
		public Client Client { get; internal set; }
		public bool Cancel { get; set; }
	}

	public abstract class ClientBeforeEventArgs : ClientEventArgs
	{
	}

	/// <summary>
	/// Filled from the response before after-event handlers run.
	/// </summary>
	public abstract class ClientAfterEventArgs : ClientEventArgs
	{
		public Message Response { get; internal set; }
		public int Latency { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	/// <summary>
	/// Gives before-event handlers the arguments of the request about to be sent.
	/// </summary>
	public abstract class GenericClientBeforeEventArgs<T> : ClientBeforeEventArgs
	{
		public T MethodArgs { get; internal set; }
	}

	/// <summary>
	/// Gives after-event handlers the arguments of the request that was sent.
	/// </summary>
	public abstract class GenericClientAfterEventArgs<T> : ClientAfterEventArgs
	{
		public T MethodArgs { get; internal set; }
	}

	public class BeforeConnectArgs : GenericClientBeforeEventArgs<ConnectArgs>
	{
	}

	public class AfterConnectArgs : GenericClientAfterEventArgs<ConnectArgs>
	{
	}

	public class BeforeDisconnectArgs : GenericClientBeforeEventArgs<DisconnectArgs>
	{
	}

	public class AfterDisconnectArgs : GenericClientAfterEventArgs<DisconnectArgs>
	{
	}

	public class BeforeBindArgs : GenericClientBeforeEventArgs<BindArgs>
	{
	}

	public class AfterBindArgs : GenericClientAfterEventArgs<BindArgs>
	{
	}

	public class BeforeUnbindArgs : GenericClientBeforeEventArgs<UnbindArgs>
	{
	}

	public class AfterUnbindArgs : GenericClientAfterEventArgs<UnbindArgs>
	{
	}

	public class BeforeSubscribeArgs : GenericClientBeforeEventArgs<SubscribeArgs>
	{
	}

	public class AfterSubscribeArgs : GenericClientAfterEventArgs<SubscribeArgs>
	{
	}

	public class BeforeUnsubscribeArgs : GenericClientBeforeEventArgs<UnsubscribeArgs>
	{
	}

	public class AfterUnsubscribeArgs : GenericClientAfterEventArgs<UnsubscribeArgs>
	{
	}

	public class BeforePublishArgs : GenericClientBeforeEventArgs<PublishArgs>
	{
	}

	public class AfterPublishArgs : GenericClientAfterEventArgs<PublishArgs>
	{
	}

	#endregion
}
