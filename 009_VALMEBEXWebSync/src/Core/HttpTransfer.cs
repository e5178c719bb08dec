namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Represents a mechanism that sends content to a server over HTTP.
	/// </summary>
	public abstract class HttpTransfer
	{
		/// <summary>
		/// Sends the content described by the arguments; the outcome is handed to
		/// <see cref="Respond"/>.
		/// </summary>
		/// <param name="args">The content and settings of the request.</param>
		public abstract void SendContent(SendContentArgs args);

		/// <summary>
		/// Releases resources held by the transfer.
		/// </summary>
		public abstract void Shutdown();

		/// <summary>
		/// Notes the start time that the latency is measured from, then sends.
		/// </summary>
		internal void SendContentInternal(SendContentArgs args)
		{
			args.StartTicks = Environment.TickCount;
			this.SendContent(args);
		}

		/// <summary>
		/// Fills the send arguments, caller state and latency in, then runs the sender's callback.
		/// </summary>
		protected static void Respond(SendContentArgs sendArgs, ReceiveContentArgs receiveArgs)
		{
			receiveArgs.SendArgs = sendArgs;
			receiveArgs.State = sendArgs.State;
			receiveArgs.Latency = Environment.TickCount - sendArgs.StartTicks;
			sendArgs.Callback(receiveArgs);
		}
	}
}
