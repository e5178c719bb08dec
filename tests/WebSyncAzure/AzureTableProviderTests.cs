/*
 * Runs the push server with its Azure Table provider as a separate application. DeployApp copies
 * the built server assemblies into that application's bin. Then two core clients connect: one
 * subscribes, and the other binds a record and publishes. The delivery must arrive exactly once
 * and carry the bound record. A second test calls the provider's non-public key encoder by
 * reflection and checks that keys use only its alphabet and decode back.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using VALMEBEX.WebSync.Core;
using VALMEBEX.WebSync.Server.Providers.Stateless;
using Xunit;
using Record = VALMEBEX.WebSync.Core.Record;

namespace PrireRex.Tests.WebSyncAzure
{
    /// <summary>
    /// The push server with the Azure Table provider, hosted as the application /websync-azure next to stubs/cloud
    /// (tests/WebSyncAzure/App/Web.config; tests/run.sh starts it and sets http_proxy).
    /// </summary>
    public class AzureTableProviderTests
    {
        private const string RequestUrl = "http://alarm.example/websync-azure/request.ashx";
        private static readonly string[] AppAssemblies =
            { "VALMEBEX.WebSync.Server.dll", "VALMEBEX.WebSync.Core.dll", "Microsoft.WindowsAzure.StorageClient.dll", "log4net.dll", "Newtonsoft.Json.dll" };

        /// <summary>Puts the built server into the application's bin, as deploying it would.</summary>
        private static void DeployApp()
        {
            // Two folders up from the test output, then WebSyncAzure/App/bin, where the
            // application expects its assemblies.
            string bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "WebSyncAzure", "App", "bin");
            Directory.CreateDirectory(bin);
            foreach (string name in AppAssemblies)
            {
                string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), target = Path.Combine(bin, name);
                // Copies only when the target is missing or older than the build, so unchanged
                // assemblies are left in place.
                if (!File.Exists(target) || File.GetLastWriteTimeUtc(target) < File.GetLastWriteTimeUtc(source))
                    File.Copy(source, target, true);
            }
        }

        private static Client Connect()
        {
            Client client = new Client(new ClientArgs(RequestUrl));
            Exception failure = null;
            // Synchronous, so failure is already set when the assertion reads it.
            client.Connect(new ConnectArgs { Synchronous = true, OnFailure = e => failure = e.Exception });
            Assert.Null(failure);
            return client;
        }

        [Fact]
        public void ThroughTheAzureTables_ASubscriberReceivesWhatAnotherClientPublishes_WithItsBoundRecord()
        {
            DeployApp();
            Client subscriber = Connect(), publisher = Connect();
            // A fresh channel per run keeps messages left in the tables by earlier runs from
            // matching.
            string channel = "/test/" + Guid.NewGuid().ToString("N");
            BlockingCollection<string> received = new BlockingCollection<string>();
            // One failure slot serves subscribe, bind and publish, so any of them failing leaves
            // it non-null.
            Exception failure = null;
            subscriber.Subscribe(new SubscribeArgs
            {
                Channel = channel,
                Synchronous = true,
                OnReceive = e => received.Add(e.Channel + " " + e.DataJson + " " + e.PublishingClient.GetBoundValueJson("name")),
                OnFailure = e => failure = e.Exception
            });
            // The record is bound before publishing, so the delivery carries it in the
            // publishing-client extension.
            publisher.Bind(new BindArgs { Record = new Record("name", "\"bob\""), Synchronous = true, OnFailure = e => failure = e.Exception });
            publisher.Publish(new PublishArgs { Channel = channel, DataJson = "{\"n\":1}", Synchronous = true, OnFailure = e => failure = e.Exception });
            Assert.Null(failure);

            string item;
            Assert.True(received.TryTake(out item, TimeSpan.FromSeconds(15)), "nothing was delivered");
            // Expected form: the channel, the data, then the bound value as JSON, separated by
            // spaces.
            Assert.Equal(channel + " {\"n\":1} \"bob\"", item);

            // A delivered message is marked in the delivered table, so the next polls don't bring it again.
            Assert.False(received.TryTake(out item, TimeSpan.FromSeconds(1)), "delivered again: " + item);
            subscriber.Disconnect(new DisconnectArgs { Synchronous = true });
            publisher.Disconnect(new DisconnectArgs { Synchronous = true });
        }

        [Fact]
        public void TableKeysAreZBase32_AndDecodeBack()
        {
            // The encoder is not public, so it is loaded by its full name and its static methods
            // are called through reflection.
            Type encoder = typeof(AzureTableProvider).Assembly.GetType("VALMEBEX.WebSync.Server.Providers.AzureTable.Encoder");
            Func<string, string> encode = s => (string)encoder.GetMethod("Encode").Invoke(null, new object[] { s });
            Func<string, string> decode = s => (string)encoder.GetMethod("Decode").Invoke(null, new object[] { s });

            // 'a' is 01100001: quintets 01100 and 001(00).
            Assert.Equal("cr", encode("a"));
            // The key mixes characters that table keys cannot hold, a slash, a backslash, '#' and
            // '?' among them, with non-ASCII text.
            string key = "domain/key#1?\\ é 监控";
            Assert.Matches("^[ybndrfg8ejkmcpqxot1uwisza345h769]+$", encode(key));
            Assert.Equal(key, decode(encode(key)));
            // A character outside the alphabet makes Decode throw ArgumentException, which
            // reflection wraps in TargetInvocationException.
            Assert.IsType<ArgumentException>(Assert.Throws<TargetInvocationException>(() => decode("cr!")).InnerException);
        }
    }
}
