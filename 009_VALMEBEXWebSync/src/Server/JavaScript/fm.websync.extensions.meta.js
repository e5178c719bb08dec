// fm.websync.extensions.meta: the extension values (ext) of the meta messages: a caller's
// args.ext goes with its handshake, subscribe ... request, and the ext of the server's answer
// (e.g. what a server event added) is handed to the callback as ext.
fm.websync.extensions = fm.websync.extensions || {};
fm.websync.extensions.meta = {
  outgoing: function (message, args) {
    if (message.channel.indexOf('/meta/') == 0 && args.ext) message.ext = args.ext;
  },

  incoming: function (message, args) {
    if (message.channel.indexOf('/meta/') == 0 && message.ext) args.ext = message.ext;
  }
};
fm.websync.client.extensions.push(fm.websync.extensions.meta);
