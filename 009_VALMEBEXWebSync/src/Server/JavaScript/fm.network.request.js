// fm.network.request: sends one request to the server the way the page allows: with
// XMLHttpRequest to the page's own host, else through the host's frame, else as JSONP.
fm.network = fm.network || {};
fm.network.request = {
  // options: url, frameUrl, content (the JSON text), timeout (ms), onSuccess(text), onFailure(error)
  send: function (options) {
    if (fm.utilities.isSameOrigin(options.url)) {
      fm.network.xhr.send(options);
    } else if (window.postMessage && options.frameUrl) {
      fm.network.postmessage.send(options);
    } else {
      fm.network.jsonp.send(options);
    }
  }
};
