namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Represents an error reported to a <see cref="Client"/>.
	/// </summary>
	public class ClientException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientException"/> class.
		/// </summary>
		/// <param name="message">A message describing the error.</param>
		public ClientException(string message) : base(message)
		{
		}
	}
}
