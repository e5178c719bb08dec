// fm.network.postmessage: sends a request to another host through a hidden frame that the host
// serves (the frame page): the page posts the request to the frame, the frame sends it with
// XMLHttpRequest to its own host and posts the answer back. listen() is the frame's side.
fm.network = fm.network || {};
fm.network.postmessage = {
  counter: 0,
  frames: {},
  pending: {},

  // options: url, frameUrl, content (the JSON text), timeout (ms), onSuccess(text), onFailure(error)
  send: function (options) {
    var self = fm.network.postmessage, id = ++self.counter;
    var frame = self.frames[options.frameUrl] || self.createFrame(options.frameUrl);
    var request = fm.utilities.json.serialize({ id: id, url: options.url, content: options.content, timeout: options.timeout });

    self.pending[id] = options;
    options.timer = setTimeout(function () { self.finish({ id: id, error: 'The request timed out.' }); }, options.timeout);
    if (frame.loaded) {
      frame.element.contentWindow.postMessage(request, frame.origin);
    } else {
      frame.queue.push(request);
    }
  },

  createFrame: function (frameUrl) {
    var self = fm.network.postmessage;
    var frame = { element: document.createElement('iframe'), origin: fm.utilities.getOrigin(frameUrl), loaded: false, queue: [] };
    self.frames[frameUrl] = frame;

    frame.element.style.display = 'none';
    frame.element.onload = function () {
      frame.loaded = true;
      while (frame.queue.length > 0) {
        frame.element.contentWindow.postMessage(frame.queue.shift(), frame.origin);
      }
    };
    window.addEventListener('message', function (e) {
      if (e.origin == frame.origin && e.source == frame.element.contentWindow) {
        self.finish(fm.utilities.json.deserialize(e.data) || {});
      }
    }, false);
    frame.element.src = frameUrl;
    (document.body || document.documentElement).appendChild(frame.element);
    return frame;
  },

  // reply: id, and text or error
  finish: function (reply) {
    var options = fm.network.postmessage.pending[reply.id];
    if (!options) return;
    delete fm.network.postmessage.pending[reply.id];
    clearTimeout(options.timer);
    if (reply.error) {
      options.onFailure(reply.error);
    } else {
      options.onSuccess(reply.text);
    }
  },

  // Run by the frame page: answers the requests the page above posts.
  listen: function () {
    window.addEventListener('message', function (e) {
      var request = fm.utilities.json.deserialize(e.data);
      if (!request || !request.id) return;
      var reply = function (answer) {
        answer.id = request.id;
        e.source.postMessage(fm.utilities.json.serialize(answer), '*');
      };
      fm.network.xhr.send({
        url: request.url,
        content: request.content,
        timeout: request.timeout,
        onSuccess: function (text) { reply({ text: text }); },
        onFailure: function (error) { reply({ error: error }); }
      });
    }, false);
  }
};
