using System.IO;
using System.Reflection;

namespace VALMEBEX.WebSync.Utilities
{
    public static class EmbeddedResource
    {
        /// <summary>
        /// Reads the named manifest resource of the assembly as text; null when there is none.
        /// </summary>
        public static string GetString(Assembly assembly, string name)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
