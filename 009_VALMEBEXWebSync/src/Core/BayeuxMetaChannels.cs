namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// The Bayeux meta channels (/meta/handshake, /meta/connect and the like).
	/// </summary>
	internal static class BayeuxMetaChannels
	{
		/// <summary>
		/// Determines whether a channel is a meta channel; null is not.
		/// </summary>
		public static bool IsMeta(string channel)
		{
			return channel != null && channel.StartsWith("/meta/", System.StringComparison.Ordinal);
		}
	}
}
