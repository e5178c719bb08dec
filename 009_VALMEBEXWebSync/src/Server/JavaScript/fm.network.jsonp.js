// fm.network.jsonp: sends a request to another host as a script (JSONP): the messages go in the
// query, and the server wraps its answer in a call of the callback named by "jsonp".
fm.network = fm.network || {};
fm.network.jsonp = {
  counter: 0,
  callbacks: {},

  // options: url, content (the JSON text), timeout (ms), onSuccess(text), onFailure(error)
  send: function (options) {
    var name = 'c' + (++fm.network.jsonp.counter), done = false;
    var script = document.createElement('script');
    var finish = function (text, error) {
      if (done) return;
      done = true;
      clearTimeout(timer);
      delete fm.network.jsonp.callbacks[name];
      script.parentNode.removeChild(script);
      if (error) {
        options.onFailure(error);
      } else {
        options.onSuccess(text);
      }
    };
    var timer = setTimeout(function () { finish(null, 'The request timed out.'); }, options.timeout);

    fm.network.jsonp.callbacks[name] = function (text) { finish(text, null); };
    script.onerror = function () { finish(null, 'The request failed.'); };
    script.src = fm.utilities.addQuery(fm.utilities.addQuery(options.url, 'messages', options.content), 'jsonp', 'fm.network.jsonp.callbacks.' + name);
    (document.head || document.documentElement).appendChild(script);
  }
};
