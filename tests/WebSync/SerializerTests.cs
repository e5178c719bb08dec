/*
 * Checks the WebSync core's JSON layer without a server. Messages, publications and subscribed
 * clients are parsed and written back, and their fields, extensions and bound records must survive
 * the round trip. Malformed input must be refused, and a client given a reply it cannot parse must
 * end up disconnected. The last test swaps the HTTP transfer for one that answers every request
 * with a fixed body.
 */
using System;
using System.Linq;
using VALMEBEX.WebSync.Core;
using Xunit;
using Record = VALMEBEX.WebSync.Core.Record;

namespace PrireRex.Tests.WebSync
{
    public class SerializerTests
    {
        // A bind reply as the server writes it, with the publishing client extension of a delivery.
        const string BindReplyJson = "[{\"id\":\"7\",\"clientId\":\"c1\",\"channel\":\"/meta/bind\",\"successful\":true,"
            + "\"timestamp\":\"2026-12-14T01:02:03.45\",\"binding\":[{\"key\":\"name\",\"value\":{\"first\":\"Ann\"},\"private\":false}],"
            + "\"subscription\":[\"/a\",\"/b\"],\"advice\":{\"reconnect\":\"retry\",\"interval\":5000},"
            + "\"ext\":{\"fm.publishingClient\":{\"id\":\"p1\",\"boundRecords\":{\"nick\":{\"key\":\"nick\",\"value\":\"Ann\"}}},\"trace\":[1,2]}}]";

        [Fact]
        public void Message_RoundTripKeepsWireFieldsExtensionsAndBoundRecords()
        {
            var message = Message.FromJsonMultiple(BindReplyJson)[0];
            // ToJsonMultiple writes an array. Trimming the brackets leaves the single object that
            // FromJson reads; this works because the object itself begins and ends with braces.
            var again = Message.FromJson(Message.ToJsonMultiple(new[] { message }).Trim('[', ']'));

            // The parsed message and its re-parsed copy must carry the same values.
            foreach (var m in new[] { message, again })
            {
                Assert.Equal(MessageType.Bind, m.Type);
                Assert.Equal("7", m.Id);
                Assert.Equal("c1", m.ClientId);
                Assert.True(m.Successful);
                // The timestamp has no zone and is read as UTC, with .45 giving 450 milliseconds.
                Assert.Equal(new DateTime(2026, 12, 14, 1, 2, 3, 450, DateTimeKind.Utc), m.Timestamp);
                Assert.Equal(new[] { "/a", "/b" }, m.Subscription);
                Assert.Equal(new Record("name", "{\"first\":\"Ann\"}", false), m.Binding.Single());
                // Extension names keep the order in which they were written.
                Assert.Equal(new[] { "fm.publishingClient", "trace" }, m.Extensions.Names);
                Assert.Equal("[1,2]", m.Extensions.GetValueJson("trace"));
                // A receiver reads who published, and the publisher's bound records, from the extension.
                var publisher = new ReceiveArgs { Extensions = m.Extensions }.PublishingClient;
                Assert.Equal("p1", publisher.Id);
                Assert.Equal("\"Ann\"", publisher.GetBoundValueJson("nick"));
            }
        }

        [Fact]
        public void Publication_RoundTripKeepsDataTimestampAndExtensions()
        {
            // A timestamp with 60 milliseconds checks that fractions of a second survive the round
            // trip.
            var publication = new Publication { Channel = "/channel/abc", DataJson = "{\"rea\":3,\"uid\":\"cam 1\"}", Successful = true, Timestamp = new DateTime(2026, 1, 2, 3, 4, 5, 60, DateTimeKind.Utc) };
            // The extension value is given as JSON text, so a string value carries its own quotes.
            publication.SetExtensionValueJson("source", "\"test\"");

            var back = Publication.FromJsonMultiple(Publication.ToJsonMultiple(new[] { publication })).Single();

            Assert.Equal("/channel/abc", back.Channel);
            Assert.Equal(publication.DataJson, back.DataJson);
            Assert.True(back.Successful);
            Assert.Equal(publication.Timestamp, back.Timestamp);
            Assert.Equal("\"test\"", back.Extensions.GetValueJson("source"));
            // No extensions means no "ext" field at all.
            Assert.DoesNotContain("ext", new Publication { Channel = "/a" }.ToJson());
        }

        [Fact]
        public void BoundRecords_RoundTripLeavesPrivateRecordsOut()
        {
            // The second record is built with its private flag set to true.
            var records = new BoundRecords { { "seat", new Record("seat", "12") }, { "secret", new Record("secret", "\"x\"", true) } };
            var clients = new[] { new SubscribedClient { Id = "c1", BoundRecords = records } };

            var back = Serializer.DeserializeSubscribedClientArray(Serializer.SerializeSubscribedClientArray(clients)).Single();

            Assert.Equal("c1", back.Id);
            // Only the public record comes back; the private one is not written out.
            Assert.Equal(new[] { "seat" }, back.BoundRecords.Keys);
            Assert.Equal(new Record("seat", "12"), back.BoundRecords["seat"]);
        }

        [Fact]
        public void MalformedJson_IsRejected()
        {
            // The Deserialize and FromJson calls answer malformed input with null. The Record
            // constructor and the DataJson setter throw ArgumentException instead, and an empty
            // string is not valid JSON.
            Assert.Null(Serializer.DeserializeBoundRecords("{\"seat\":"));
            Assert.Null(Serializer.DeserializeSubscribedChannels("[\"/a\" \"/b\"]"));
            Assert.Null(Extensions.FromJson("{} trailing"));
            Assert.Throws<ArgumentException>(() => new Record("seat", "{\"a\":"));
            Assert.Throws<ArgumentException>(() => new PublishArgs { DataJson = "" });
        }

        // Answers every request with the given body, as a server (or a proxy in between) might.
        class CannedTransfer : HttpTransfer
        {
            /// <summary>
            /// The body returned for every request, whatever was sent.
            /// </summary>
            public string Body;
            /// <summary>
            /// Respond hands the canned content back to the client at once, without any network.
            /// </summary>
            public override void SendContent(SendContentArgs args) { Respond(args, new ReceiveContentArgs { ReadContent = Body }); }
            public override void Shutdown() { }
        }

        [Fact]
        public void Client_ReportsAnUnreadableReplyAsAFailedConnect()
        {
            var client = new Client(new ClientArgs("http://alarm.example/request.ashx") { HttpTransfer = new CannedTransfer { Body = "<html>502</html>" } });
            Exception failure = null;

            // Synchronous is set so that OnFailure has run by the time Connect returns and the
            // assertions read failure.
            client.Connect(new ConnectArgs { Synchronous = true, OnFailure = e => failure = e.Exception });

            // An HTML body cannot be read as messages, so the failure is a ClientException with
            // that message, and the client stays disconnected.
            Assert.IsType<ClientException>(failure);
            Assert.Equal("Invalid response received from server.", failure.Message);
            Assert.Equal(ClientState.Disconnected, client.State);
        }
    }
}
