/*
 * Tests the server's JavaScript client from two sides. First its handler is fetched over HTTP, and
 * the debug, packed and frame variants are compared. Then a headless browser loads a page that
 * uses the client and talks through the push server to a core .NET client. The page echoes on one
 * channel what it receives on another, so the core client sees both the page's subscription and
 * each delivery.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using VALMEBEX.WebSync.Core;
using Xunit;

namespace PrireRex.Tests.WebSyncClientScript
{
    /// <summary>
    /// Runs against client.ashx of the push server hosted in stubs/cloud (tests/run.sh starts it and
    /// sets http_proxy); the browser is Debian's headless chromium.
    /// </summary>
    public class ClientScriptTests
    {
        private const string ClientUrl = "http://alarm.example/client.ashx";
        private const string RequestUrl = "http://alarm.example/request.ashx";
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        private static string Get(string url)
        {
            // WebClient throws WebException on an error status, which fails the test.
            using (WebClient web = new WebClient())
                return web.DownloadString(url);
        }

        [Fact]
        public void ClientHandler_ServesThePackedClient_TheDebugClient_AndTheFrame()
        {
            string debug = Get(ClientUrl + "?debug=true");
            string packed = Get(ClientUrl);
            string frame = Get(ClientUrl + "?frame=true&debug=true");

            // The debug text has spaces and single quotes and the packed text has neither, so each
            // variant is checked with its own spelling.
            Assert.Contains("fmWebSyncRequestPath = '/request.ashx'", debug);
            Assert.Contains("fm.websync.client = fm.websync.object.extend({", debug);
            Assert.Contains("fm.websync.extensions.publishingClient = {", debug);
            Assert.Contains("fmWebSyncRequestPath=\"/request.ashx\"", packed);
            Assert.Contains("fm.websync.client=fm.websync.object.extend({", packed);
            // Packing must cut the size below half: a 100,000-character debug client must pack
            // under 50,000.
            Assert.True(packed.Length < debug.Length / 2, "the client is not packed");
            // The frame page loads the debug client and listens for postMessage, the route a page
            // from another origin uses to reach the server.
            Assert.Contains("<script type=\"text/javascript\" src=\"client.ashx?debug=true\"></script>", frame);
            Assert.Contains("fm.network.postmessage.listen();", frame);
        }

        [Fact]
        public void ABrowserPageSubscribes_AndReceivesWhatACoreClientPublishes()
        {
            // Fails early with a clear message when the browser binary is absent.
            Assert.True(File.Exists("/usr/bin/chromium"), "Debian's chromium is not installed");
            // into carries messages to the page, and back carries the page's replies; fresh names
            // keep runs apart.
            string into = "/test/" + Guid.NewGuid().ToString("N"), back = "/test/" + Guid.NewGuid().ToString("N");
            BlockingCollection<string> echoes = new BlockingCollection<string>();
            Client core = new Client(new ClientArgs(RequestUrl));
            core.Connect(new ConnectArgs { Synchronous = true });
            // The core client subscribes to back before the browser starts, so the page's first
            // reply cannot be missed.
            core.Subscribe(new SubscribeArgs { Channels = new[] { back }, Synchronous = true, OnReceive = e => echoes.Add(e.DataJson) });

            // The page is another site's (a file), so the client goes through the server's frame.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // On subscribe success the page publishes 'subscribed', telling the test it is ready.
            // Each later delivery is echoed with its data and the sender's id.
            File.WriteAllText(Path.Combine(dir, "page.html"), "<!DOCTYPE html><html><head><script src=\"" + ClientUrl + "\"></script></head><body><script>\n"
                + "var client = new fm.websync.client();\n"
                + "client.connect();\n"
                + "client.subscribe({ channel: '" + into + "',\n"
                + "  onSuccess: function () { client.publish({ channel: '" + back + "', data: 'subscribed' }); },\n"
                + "  onReceive: function (e) { client.publish({ channel: '" + back + "', data: { received: e.data, from: e.publishingClient.id } }); } });\n"
                + "</script></body></html>");
            // The browser uses a profile inside the temporary folder and the proxy from
            // http_proxy, so the server's host name goes through the same proxy as the tests' own
            // requests.
            Process browser = Process.Start(new ProcessStartInfo("/usr/bin/chromium",
                "--headless --no-sandbox --disable-gpu --no-first-run --disable-background-networking --disable-component-update --disable-sync"
                + " --user-data-dir=" + Path.Combine(dir, "profile") + " --proxy-server=" + Environment.GetEnvironmentVariable("http_proxy")
                + " file://" + Path.Combine(dir, "page.html"))
            { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is redirected and read with an empty handler, so the pipe is drained
            // and the browser cannot block writing to it.
            browser.ErrorDataReceived += (sender, e) => { };
            browser.BeginErrorReadLine();
            try
            {
                string echo;
                Assert.True(echoes.TryTake(out echo, Wait), "the page did not subscribe");
                Assert.Equal("\"subscribed\"", echo);

                // Published only after the page has confirmed its subscription.
                core.Publish(new PublishArgs { Channel = into, DataJson = "{\"text\":\"hello\"}", Synchronous = true });
                Assert.True(echoes.TryTake(out echo, Wait), "the page received nothing");
                // from must equal the core client's id, read on the page from the publishingClient
                // extension.
                Assert.Equal("{\"received\":{\"text\":\"hello\"},\"from\":\"" + core.ClientId + "\"}", echo);
            }
            finally
            {
                // Cleanup runs even on failure. The folder delete ignores IOException, so a folder
                // still in use does not hide the test's own result.
                if (!browser.HasExited) browser.Kill();
                browser.WaitForExit(10000);
                core.Disconnect(new DisconnectArgs { Synchronous = true });
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }
    }
}
