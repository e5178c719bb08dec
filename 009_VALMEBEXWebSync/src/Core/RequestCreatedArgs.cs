namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System.Net;

	#endregion

	/// <summary>
	/// Contains a request that has been created and is about to be sent.
	/// </summary>
	public class RequestCreatedArgs
	{
		/// <summary>
		/// Gets the object sending the request.
		/// </summary>
		public object Sender { get; internal set; }

		/// <summary>
		/// Gets the request, for adding custom headers and the like.
		/// </summary>
		public HttpWebRequest Request { get; internal set; }
	}
}
