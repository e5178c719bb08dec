using System;

namespace VALMEBEX.WebSync.Server.Providers.AzureTable
{
    /// <summary>
    /// z-base-32: five bits a character, most significant first, from the alphabet below, with no padding;
    /// the last character carries the leftover bits, filled with zeros.
    /// </summary>
    internal class ZBase32Encoder
    {
        private const string Alphabet = "ybndrfg8ejkmcpqxot1uwisza345h769";

        public string Encode(byte[] data)
        {
            char[] result = new char[(data.Length * 8 + 4) / 5];
            int buffer = 0, bits = 0, index = 0;
            foreach (byte b in data)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    bits -= 5;
                    result[index++] = Alphabet[(buffer >> bits) & 31];
                }
            }
            if (bits > 0)
            {
                result[index] = Alphabet[(buffer << (5 - bits)) & 31];
            }
            return new string(result);
        }

        /// <summary>
        /// Leftover bits short of a byte at the end are dropped; a character outside the alphabet throws.
        /// </summary>
        public byte[] Decode(string data)
        {
            byte[] result = new byte[data.Length * 5 / 8];
            int buffer = 0, bits = 0, index = 0;
            foreach (char c in data)
            {
                int value = Alphabet.IndexOf(c);
                if (value < 0)
                {
                    throw new ArgumentException("'" + c + "' is not a z-base-32 character.", "data");
                }
                buffer = (buffer << 5) | value;
                bits += 5;
                if (bits >= 8)
                {
                    bits -= 8;
                    result[index++] = (byte)(buffer >> bits);
                }
            }
            return result;
        }
    }
}
