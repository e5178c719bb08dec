// fm.websync.client: a client of the server's request handler: connect (handshake, then a long
// poll that brings what is published on the subscribed channels), subscribe and publish.
// Every method takes one args object with its own values and the callbacks onSuccess,
// onFailure and onComplete; subscribe's onReceive gets each delivery (channel, data).
//   var client = new fm.websync.client();
//   client.connect({ onFailure: function (e) { alert(e.error); } });
//   client.subscribe({ channel: '/news', onReceive: function (e) { show(e.data); } });
//   client.publish({ channel: '/news', data: { text: 'hello' } });
fm.websync = fm.websync || {};
fm.websync.client = fm.websync.object.extend({
  // config: values that replace those of fm.websync.config
  init: function (config) {
    this.config = fm.utilities.extend(fm.utilities.extend({}, fm.websync.config), config || {});
    this.clientId = null;
    this.counter = 0;
    this.interval = 0;
    this.reconnect = 'retry';
    // Requests made before the handshake is answered.
    this.queue = [];
    // The subscribe args of each subscribed channel.
    this.subscriptions = {};
  },

  connect: function (args) {
    this.handshake(args || {});
  },

  subscribe: function (args) {
    var client = this, channels = args.channels || [args.channel];
    this.send({ channel: '/meta/subscribe', subscription: channels }, args, function (response) {
      for (var i = 0; i < channels.length; i++) {
        client.subscriptions[channels[i]] = args;
      }
      return { channels: response.subscription };
    });
  },

  publish: function (args) {
    this.send({ channel: args.channel, data: args.data }, args, function (response) {
      return { channel: response.channel, data: args.data };
    });
  },

  handshake: function (args) {
    var client = this;
    this.send({ channel: '/meta/handshake', version: '1.0', minimumVersion: '1.0', supportedConnectionTypes: ['long-polling'] }, args, function (response) {
      client.clientId = response.clientId;
      // After a new handshake the server knows none of the channels.
      var channels = Object.keys(client.subscriptions);
      if (channels.length > 0) {
        client.send({ channel: '/meta/subscribe', subscription: channels }, {}, function () { return {}; });
      }
      var queue = client.queue;
      client.queue = [];
      for (var i = 0; i < queue.length; i++) {
        client.send.apply(client, queue[i]);
      }
      client.stream();
      return { clientId: response.clientId };
    });
  },

  // The long poll: the server answers a connect when something is published for the client or
  // when it has held the request long enough; the next connect follows after the advised interval.
  stream: function () {
    var client = this;
    this.post({ channel: '/meta/connect', connectionType: 'long-polling' }, {}, true, function (messages) {
      var failed = false;
      for (var i = 0; i < messages.length; i++) {
        if (messages[i].channel == '/meta/connect') {
          failed = failed || !messages[i].successful;
        } else {
          client.receive(messages[i]);
        }
      }
      client.restream(failed);
    }, function () {
      client.restream(true);
    });
  },

  restream: function (failed) {
    var client = this;
    if (failed && this.reconnect == 'none') return;
    if (failed && this.reconnect == 'handshake') {
      this.clientId = null;
      this.handshake({});
      return;
    }
    setTimeout(function () { client.stream(); }, this.interval);
  },

  receive: function (message) {
    var args = this.subscriptions[message.channel];
    if (!args || !args.onReceive) return;
    var receiveArgs = new fm.websync.args(this, args, { channel: message.channel, data: message.data, timestamp: message.timestamp });
    this.runExtensions('incoming', message, receiveArgs);
    args.onReceive(receiveArgs);
  },

  // Sends one request message and calls the args' callbacks with its response; onSuccess gives
  // the values of the success callback's args.
  send: function (message, args, onSuccess) {
    if (!this.clientId && message.channel != '/meta/handshake') {
      this.queue.push([message, args, onSuccess]);
      return;
    }
    var client = this;
    var fail = function (error) {
      client.raise(args, 'onFailure', { error: error });
      client.raise(args, 'onComplete', {});
    };
    this.post(message, args, false, function (messages) {
      var response = messages.filter(function (m) { return m.id == message.id; })[0];
      if (!response || !response.successful) {
        fail((response || messages[0]).error);
        return;
      }
      client.raise(args, 'onSuccess', onSuccess(response), response);
      client.raise(args, 'onComplete', {});
    }, fail);
  },

  post: function (message, args, stream, onSuccess, onFailure) {
    var client = this;
    message.id = String(++this.counter);
    if (this.clientId) message.clientId = this.clientId;
    this.runExtensions('outgoing', message, args);

    fm.network.request.send({
      url: stream ? this.config.streamRequestUrl : this.config.requestUrl,
      frameUrl: this.config.frameUrl,
      content: fm.utilities.json.serialize([message]),
      timeout: stream ? this.config.streamRequestTimeout : this.config.requestTimeout,
      onSuccess: function (text) {
        var messages = fm.utilities.json.deserialize(text);
        if (!(messages instanceof Array) || messages.length == 0) {
          onFailure('The server answered no messages.');
          return;
        }
        for (var i = 0; i < messages.length; i++) {
          client.advise(messages[i].advice);
        }
        onSuccess(messages);
      },
      onFailure: onFailure
    });
  },

  advise: function (advice) {
    if (!advice) return;
    if (advice.interval != null) this.interval = advice.interval;
    if (advice.reconnect) this.reconnect = advice.reconnect;
    this.advise(advice['long-polling']);
  },

  raise: function (args, name, fields, response) {
    if (!args[name]) return;
    var callbackArgs = new fm.websync.args(this, args, fields);
    if (response) this.runExtensions('incoming', response, callbackArgs);
    args[name](callbackArgs);
  },

  runExtensions: function (name, message, args) {
    for (var i = 0; i < fm.websync.client.extensions.length; i++) {
      if (fm.websync.client.extensions[i][name]) fm.websync.client.extensions[i][name](message, args);
    }
  }
});

// Objects with outgoing(message, methodArgs) and incoming(message, callbackArgs), run on every
// message the client sends and on every answer or delivery it hands to a callback.
fm.websync.client.extensions = [];
