namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	#region Input

	/// <summary>
	/// Arguments for a client request, with its callbacks.
	/// </summary>
	public abstract class ClientInputArgs<TComplete, TFailure, TSuccess> : Extensible
	{
		/// <summary>
		/// Sets an indicator controlling whether the request runs synchronously (overriding the
		/// default in the client).
		/// </summary>
		public bool? Synchronous { get; set; }

		/// <summary>
		/// Overrides the URL this request is sent to.
		/// </summary>
		public string ProxyUrl { get; set; }

		/// <summary>
		/// Specifies a callback that fires when the request completes, successfully or not.
		/// </summary>
		public abstract SingleCallback<TComplete> OnComplete { get; set; }

		/// <summary>
		/// Specifies a callback that fires when the request fails.
		/// </summary>
		public abstract SingleCallback<TFailure> OnFailure { get; set; }

		/// <summary>
		/// Specifies a callback that fires when the request succeeds.
		/// </summary>
		public abstract SingleCallback<TSuccess> OnSuccess { get; set; }
	}

	/// <summary>
	/// Arguments for a request on one or more channels (subscribe, unsubscribe).
	/// </summary>
	public abstract class ClientChannelArgs<TComplete, TFailure, TSuccess> : ClientInputArgs<TComplete, TFailure, TSuccess>
	{
		private string[] _Channels;

		/// <summary>
		/// The channel; setting it replaces <see cref="Channels"/> with a one-item array.
		/// </summary>
		public string Channel
		{
			get
			{
				if (_Channels == null || _Channels.Length == 0)
					return null;

				return _Channels[0];
			}
			set { Channels = new string[] { value }; }
		}

		/// <summary>
		/// The channels; each must start with a forward slash.
		/// </summary>
		public string[] Channels
		{
			get { return _Channels; }
			set
			{
				// Every channel is checked before anything is stored.
				if (value == null)
					throw new ArgumentNullException();

				foreach (var channel in value)
				{
					if (channel == null)
						throw new ArgumentNullException();

					if (!channel.StartsWith("/"))
						throw new ArgumentException("Channels must start with a forward slash (/).");
				}

				_Channels = value;
			}
		}
	}

	#endregion

	#region Output

	public abstract class ClientOutputArgs : Extensible
	{
		public int Latency { get; internal set; }
		public DateTime? Timestamp { get; internal set; }
		public string ClientId { get; internal set; }
		public Client Client { get; internal set; }
	}

	public abstract class ClientCompleteArgs : ClientOutputArgs
	{
	}

	public abstract class ClientSuccessArgs : ClientOutputArgs
	{
		/// <summary>
		/// The extension that carries the publishing client of a delivered message.
		/// </summary>
		internal const string PublishingClientExtensionName = "fm.publishingClient";
	}

	public abstract class ClientFailureArgs : ClientOutputArgs
	{
		public Exception Exception { get; internal set; }
	}

	#endregion
}
