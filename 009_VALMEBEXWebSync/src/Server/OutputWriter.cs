/*
 * Writes JSON to the response, wrapping it as a JSONP call when the jsonp parameter is a dotted
 * identifier such as app.onData; otherwise it is sent as application/json.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace VALMEBEX.WebSync.Server
{
	internal static class OutputWriter
	{
		private static readonly Regex CallbackNamePattern = new Regex(@"^[A-Za-z_$][\w$]*(\.[A-Za-z_$][\w$]*)*$");

		public static void Write(HttpContextBase context, string content)
		{
			context.Response.ContentEncoding = Encoding.UTF8;

			string jsonCallback = context.Request.QueryString["jsonp"];
			if (!string.IsNullOrEmpty(jsonCallback) && CallbackNamePattern.IsMatch(jsonCallback))
			{
				context.Response.Write("if(" + jsonCallback + ")" + jsonCallback + "(" + Json.Serialize(content) + ");");
			}
			else
			{
				context.Response.ContentType = "application/json";
				context.Response.Write(content);
			}
		}
	}
}
