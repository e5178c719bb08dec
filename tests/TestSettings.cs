using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share the program's static state (GlobalClass) and WinForms; run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrireRex.Tests
{
    internal static class TestSettings
    {
        /// <summary>
        /// Under Mono, the first use of System.Web's HttpUtility in a domain that is not the default
        /// one (the test host's) swaps in System.Web's configuration system, which no longer sees
        /// this assembly's config file (the WCF endpoints). Let that happen once at load, then put
        /// the original configuration system back. The connection limit is read before the swap:
        /// System.Web reads it otherwise, without this file's connectionManagement (2, not 16).
        /// </summary>
        [ModuleInitializer]
        internal static void KeepTheTestConfiguration()
        {
            int connectionLimit = System.Net.ServicePointManager.DefaultConnectionLimit;
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object original = configSystem.GetValue(null);
            System.Web.HttpUtility.UrlEncode("@");
            configSystem.SetValue(null, original);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
