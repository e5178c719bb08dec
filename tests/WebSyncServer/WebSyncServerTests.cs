/*
 * Drives the push server started for the tests with core clients. The helpers connect, subscribe,
 * publish and disconnect synchronously and assert that no OnFailure fired; received deliveries are
 * queued as text for Take to wait on. Each test makes fresh channel names, so tests and runs do
 * not see each other's messages. The tests cover delivery between clients, bound records and
 * unsubscribe, publishing from outside a client, the host's proxy and event hook, and the idle
 * thread dropping a client that only handshakes. The last uses raw JSON posts rather than a
 * client.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using VALMEBEX.WebSync.Core;
using Xunit;
using Record = VALMEBEX.WebSync.Core.Record;

namespace PrireRex.Tests.WebSyncServer
{
    /// <summary>
    /// Runs against the push server hosted in stubs/cloud (tests/run.sh starts it and sets http_proxy).
    /// </summary>
    public class WebSyncServerTests
    {
        private const string RequestUrl = "http://alarm.example/request.ashx";
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

        /// <summary>
        /// onSuccess is optional, and the wrapper calls it only when given, so a caller can read
        /// the connect reply's extensions.
        /// </summary>
        private static Client Connect(Action<ConnectSuccessArgs> onSuccess = null, string requestUrl = RequestUrl)
        {
            Client client = new Client(new ClientArgs(requestUrl));
            Exception failure = null;
            client.Connect(new ConnectArgs
            {
                Synchronous = true,
                OnSuccess = e => { if (onSuccess != null) onSuccess(e); },
                OnFailure = e => failure = e.Exception
            });
            Assert.Null(failure);
            return client;
        }

        /// <summary>Subscribes and collects what arrives, as "channel data".</summary>
        private static BlockingCollection<string> Subscribe(Client client, params string[] channels)
        {
            // Each delivery becomes the channel, the data and the publisher's bound name,
            // separated by spaces. With nothing bound the last part is empty, leaving a trailing
            // space.
            BlockingCollection<string> received = new BlockingCollection<string>();
            Exception failure = null;
            client.Subscribe(new SubscribeArgs
            {
                Channels = channels,
                Synchronous = true,
                OnReceive = e => received.Add(e.Channel + " " + e.DataJson + " " + e.PublishingClient.GetBoundValueJson("name")),
                OnFailure = e => failure = e.Exception
            });
            Assert.Null(failure);
            return received;
        }

        private static void Publish(Client client, string channel, string dataJson)
        {
            Exception failure = null;
            client.Publish(new PublishArgs { Channel = channel, DataJson = dataJson, Synchronous = true, OnFailure = e => failure = e.Exception });
            Assert.Null(failure);
        }

        private static void Disconnect(params Client[] clients)
        {
            foreach (Client client in clients)
                client.Disconnect(new DisconnectArgs { Synchronous = true });
        }

        /// <summary>
        /// Waits up to 15 seconds; an empty queue fails the test.
        /// </summary>
        private static string Take(BlockingCollection<string> received)
        {
            string item;
            Assert.True(received.TryTake(out item, Wait), "nothing was delivered");
            return item;
        }

        private static string NewChannel()
        {
            return "/test/" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void OneClientPublishes_TheSubscribedOneReceives_ThePublisherDoesNot()
        {
            Client subscriber = Connect(), publisher = Connect();
            string channel = NewChannel(), back = NewChannel();
            BlockingCollection<string> atSubscriber = Subscribe(subscriber, channel);
            // The publisher also subscribes to channel, so it would receive its own message if the
            // server sent it back.
            BlockingCollection<string> atPublisher = Subscribe(publisher, channel, back);

            Publish(publisher, channel, "{\"n\":1}");
            Assert.Equal(channel + " {\"n\":1} ", Take(atSubscriber));

            // Deliveries keep their order, so the publisher's own message would come before this one.
            Publish(subscriber, back, "{\"n\":2}");
            // Since order is kept, the first item at the publisher being the back message proves
            // its own message on channel never came.
            Assert.Equal(back + " {\"n\":2} ", Take(atPublisher));
            Disconnect(subscriber, publisher);
        }

        [Fact]
        public void BoundRecordsTravelWithPublications_UntilUnbound_AndUnsubscribedChannelsStopDelivering()
        {
            Client subscriber = Connect(), publisher = Connect();
            string channel = NewChannel(), other = NewChannel();
            BlockingCollection<string> received = Subscribe(subscriber, channel, other);

            publisher.Bind(new BindArgs { Record = new Record("name", "\"alice\""), Synchronous = true });
            Publish(publisher, channel, "1");
            // The bound name arrives as JSON, quotes included.
            Assert.Equal(channel + " 1 \"alice\"", Take(received));

            publisher.Unbind(new UnbindArgs { Record = new Record("name"), Synchronous = true });
            subscriber.Unsubscribe(new UnsubscribeArgs { Channel = channel, Synchronous = true });
            // Of these two publications, only the one on the still-subscribed channel should
            // arrive, and without the unbound name.
            Publish(publisher, channel, "2");
            Publish(publisher, other, "3");
            // This message is first in the queue, which shows the one on the unsubscribed channel
            // was not delivered.
            Assert.Equal(other + " 3 ", Take(received));
            Disconnect(subscriber, publisher);
        }

        [Fact]
        public void PublisherPublishesFromOutside()
        {
            Client subscriber = Connect();
            string channel = NewChannel();
            BlockingCollection<string> received = Subscribe(subscriber, channel);

            // Publisher posts once without a client connection and returns the server's reply.
            Publication publication = new Publisher(new PublisherArgs(RequestUrl)).Publish(channel, "\"from outside\"");

            Assert.True(publication.Successful);
            Assert.Equal(channel + " \"from outside\" ", Take(received));
            Disconnect(subscriber);
        }

        [Fact]
        public void AClientThroughTheHostsProxy_ReceivesWhatAnotherPublishes()
        {
            const string proxyUrl = "http://alarm.example/proxy.ashx";
            // One client goes through proxy.ashx, the other straight to the request handler.
            Client proxied = Connect(requestUrl: proxyUrl), publisher = Connect();
            string channel = NewChannel();
            BlockingCollection<string> received = Subscribe(proxied, channel);

            Publish(publisher, channel, "\"through the proxy\"");
            Assert.Equal(channel + " \"through the proxy\" ", Take(received));
            Disconnect(proxied, publisher);

            // A GET carries its messages in the query, and this one has none.
            WebException refused = Assert.Throws<WebException>(() => new WebClient().DownloadString(proxyUrl));
            using (var response = (HttpWebResponse)refused.Response)
                Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Fact]
        public void AWebSyncEventHookOfTheHostSeesTheConnect()
        {
            string seen = null;
            // The host's hook adds cloud.connected to the connect reply, holding the new client id
            // as a JSON string.
            Client client = Connect(e => seen = e.Extensions.GetValueJson("cloud.connected"));

            Assert.Equal("\"" + client.ClientId + "\"", seen);
            Disconnect(client);
        }

        [Fact]
        public void AClientThatStopsPolling_IsDroppedByTheIdleThread()
        {
            // A bare handshake: the client is known but never polls.
            string clientId = Post("[{\"channel\":\"/meta/handshake\",\"version\":\"1.0\",\"supportedConnectionTypes\":[\"long-polling\"]}]").ClientId;
            Assert.True(SubscribeById(clientId));

            // timeout 5000 (stubs/cloud/Web.config) + reconnectInterval 250 + latencyBuffer 10000, checked every 10 s
            DateTime until = DateTime.UtcNow.AddSeconds(40);
            // Checks every half second until the server no longer knows the client or time runs
            // out; the assertion after the loop decides.
            while (SubscribeById(clientId) && DateTime.UtcNow < until)
            {
                System.Threading.Thread.Sleep(500);
            }
            Assert.False(SubscribeById(clientId));
        }

        /// <summary>A bare subscribe request for the client id; false once the server no longer knows it.</summary>
        private static bool SubscribeById(string clientId)
        {
            // Each check subscribes to a new channel. Successful is compared with true, so a
            // missing value counts as refused.
            return Post("[{\"channel\":\"/meta/subscribe\",\"clientId\":\"" + clientId + "\",\"subscription\":[\"" + NewChannel() + "\"]}]").Successful == true;
        }

        private static Message Post(string requestJson)
        {
            using (WebClient web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The reply is a JSON array, and only its first message is read.
                return Message.FromJsonMultiple(web.UploadString(RequestUrl, requestJson))[0];
            }
        }
    }
}
