// fm.websync.extensions.publishingClient: hands the client that published a delivery (its id
// and bound records, sent by the server in the "fm.publishingClient" extension) to onReceive
// as publishingClient.
fm.websync.extensions = fm.websync.extensions || {};
fm.websync.extensions.publishingClient = {
  incoming: function (message, args) {
    if (message.ext && message.ext['fm.publishingClient']) args.publishingClient = message.ext['fm.publishingClient'];
  }
};
fm.websync.client.extensions.push(fm.websync.extensions.publishingClient);
