/*
 * Extension methods that encode a string's UTF-8 bytes with ZBase32Encoder, and decode such text
 * back into a UTF-8 string.
 */
using System.Text;

namespace VALMEBEX.WebSync.Server.Providers.AzureTable
{
    static class Encoder
    {
        public static string Encode(this string text)
        {
            return new ZBase32Encoder().Encode(Encoding.UTF8.GetBytes(text));
        }

        public static string Decode(this string text)
        {
            return Encoding.UTF8.GetString(new ZBase32Encoder().Decode(text));
        }
    }
}
