namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// Defines widely used some constants.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// The URL for on-demand requests.
		/// </summary>
		public const string OnDemandRequestUrl = "http://sync3.ondemand-service.example/request.ashx";

		/// <summary>
		/// The secure URL for on-demand requests.
		/// </summary>
		public const string OnDemandRequestUrlSsl = "https://sync3.ondemand-service.example/request.ashx";

		/// <summary>
		/// The default domain key to use when none is specified.
		/// </summary>
		public const string DefaultDomainKey = "11111111-1111-1111-1111-111111111111";

		/// <summary>
		/// The default domain name to use when none is specified.
		/// </summary>
		public const string DefaultDomainName = "localhost";
	}
}
