// Stand-in for Dean Edwards' ECMAScriptPacker (not served by any registry): only the members
// ClientManager.GetClient calls, handing the packing on to the NUglify package's minifier.
using NUglify;

namespace Dean.Edwards
{
    public class ECMAScriptPacker
    {
        public enum PackerEncoding { Normal }

        /// <summary>
        /// NUglify shortens the script's own names instead of encoding its words, so the encoding,
        /// fast-decode and special-characters choices change nothing here.
        /// </summary>
        public ECMAScriptPacker(PackerEncoding encoding, bool fastDecode, bool specialChars)
        {
        }

        /// <summary>A script NUglify cannot read is handed back unpacked.</summary>
        public string Pack(string script)
        {
            UglifyResult result = Uglify.Js(script);
            return result.HasErrors ? script : result.Code;
        }
    }
}
