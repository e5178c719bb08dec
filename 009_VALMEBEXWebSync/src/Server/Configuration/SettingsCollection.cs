using System.Collections.Specialized;
using System.Configuration;

namespace VALMEBEX.WebSync.Server.Configuration
{
    /// <summary>
    /// The providerSettings element: &lt;add key="..." value="..." /&gt; entries handed to the
    /// provider's constructor.
    /// </summary>
    public class SettingsCollection : KeyValueConfigurationCollection
    {
        public NameValueCollection ToCollection()
        {
            NameValueCollection collection = new NameValueCollection();
            foreach (string key in AllKeys)
            {
                collection[key] = this[key].Value;
            }
            return collection;
        }
    }
}
