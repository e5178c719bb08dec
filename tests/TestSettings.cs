using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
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
        /// Workers that the tests leave running, video loops among them, hold pool threads; on a busy
        /// machine Mono then adds threads only seconds apart, and push replies wait that long.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepTheTestConfiguration()
        {
            int connectionLimit = System.Net.ServicePointManager.DefaultConnectionLimit;
            ThreadPool.SetMinThreads(50, 50);
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object original = configSystem.GetValue(null);
            System.Web.HttpUtility.UrlEncode("@");
            configSystem.SetValue(null, original);
        }
    }

    /// <summary>
    /// Runs the tests' windows on one thread of their own, as the program runs its windows on one
    /// thread. The runner's threads come from the pool: a worker that a closed window left running
    /// could later run on the thread that made that window, find no Invoke needed and work its
    /// controls while the next test works its own.
    /// </summary>
    internal static class OwnThread
    {
        private static readonly BlockingCollection<Action> Bodies = new BlockingCollection<Action>();

        static OwnThread()
        {
            new Thread(() =>
            {
                foreach (Action body in Bodies.GetConsumingEnumerable())
                {
                    // Each test starts without the context that an earlier test's windows installed,
                    // as on a new thread: service clients would post their replies to it and then
                    // wait on this thread for them.
                    SynchronizationContext.SetSynchronizationContext(null);
                    body();
                }
            }) { IsBackground = true }.Start();
        }

        internal static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Bodies.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception e)
                    {
                        failure = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            failure?.Throw();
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
