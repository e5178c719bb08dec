namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Represents an error that occurs during client publication.
	/// </summary>
	public class PublisherException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PublisherException"/> class.
		/// </summary>
		/// <param name="message">A message describing the error.</param>
		public PublisherException(string message) : base(message)
		{
		}
	}
}
