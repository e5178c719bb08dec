namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Advice from the server, with the advice that applies to long-polling connections only.
	/// </summary>
	[Serializable]
	internal class BayeuxAdvice : BayeuxBaseAdvice
	{
		private BayeuxBaseAdvice _LongPolling;

		/// <summary>
		/// Gets or sets the advice for long-polling connections ("long-polling" on the wire).
		/// </summary>
		public BayeuxBaseAdvice LongPolling
		{
			get { return _LongPolling; }
			set
			{
				_LongPolling = value;
				IsDirty = true;
			}
		}
	}
}
