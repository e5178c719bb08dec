namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Provides configuration advice from the server to the engine.
	/// </summary>
	[Serializable]
	internal class BayeuxBaseAdvice : Serializable
	{
		/// <summary>
		/// Null means no reconnect advice was given.
		/// </summary>
		private BayeuxReconnectAdvice? _Reconnect;

		/// <summary>
		/// Gets or sets the connection scheme that the engine should use when connecting after the response.
		/// </summary>
		public BayeuxReconnectAdvice? Reconnect
		{
			get { return _Reconnect; }
			set
			{
				_Reconnect = value;
				// Every setter marks the object dirty so any cached serialized form is treated as
				// stale.
				IsDirty = true;
			}
		}

		private int? _Interval;

		/// <summary>
		/// Gets or sets the time in milliseconds between the engine's next connection after the response.
		/// </summary>
		public int? Interval
		{
			get { return _Interval; }
			set
			{
				_Interval = value;
				IsDirty = true;
			}
		}

		private string[] _Hosts;

		/// <summary>
		/// Gets or sets the suggested WebSync servers the engine should connect to after the response.
		/// </summary>
		public string[] Hosts
		{
			get { return _Hosts; }
			set
			{
				_Hosts = value;
				IsDirty = true;
			}
		}

		/// <summary>
		/// Converts the base advice to JSON.
		/// </summary>
		/// <returns>The base advice encoded as JSON.</returns>
		public string ToJson()
		{
			return ToJson(this);
		}

		/// <summary>
		/// Converts base advice to JSON.
		/// </summary>
		/// <param name="baseAdvice">The base advice to convert to JSON.</param>
		/// <returns>The base advice encoded as JSON.</returns>
		public static string ToJson(BayeuxBaseAdvice baseAdvice)
		{
			// Serialization is delegated to BayeuxSerializer so its JSON layout stays the single
			// definition of this format.
			return BayeuxSerializer.SerializeBaseAdvice(baseAdvice);
		}

		/// <summary>
		/// Converts JSON to new base advice object instance.
		/// </summary>
		public static BayeuxBaseAdvice FromJson(string baseAdviceJson)
		{
			return BayeuxSerializer.DeserializeBaseAdvice(baseAdviceJson);
		}
	}
}
