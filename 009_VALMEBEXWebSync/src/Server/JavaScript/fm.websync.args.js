// fm.websync.args: what the client hands to a callback: the client, the arguments the caller
// passed to the method (methodArgs), and what the server answered (e.g. clientId, channels,
// channel, data, error).
fm.websync = fm.websync || {};
fm.websync.args = fm.websync.object.extend({
  init: function (client, methodArgs, fields) {
    this.client = client;
    this.methodArgs = methodArgs;
    fm.utilities.extend(this, fields);
  }
});
