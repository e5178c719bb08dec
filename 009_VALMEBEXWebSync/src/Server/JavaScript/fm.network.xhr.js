// fm.network.xhr: sends a request to the page's own host as a JSON POST with XMLHttpRequest.
fm.network = fm.network || {};
fm.network.xhr = {
  // options: url, content (the JSON text), timeout (ms), onSuccess(text), onFailure(error)
  send: function (options) {
    var xhr = new XMLHttpRequest();
    xhr.open('POST', options.url, true);
    xhr.setRequestHeader('Content-Type', 'application/json');
    xhr.timeout = options.timeout;
    xhr.onload = function () {
      if (xhr.status == 200) {
        options.onSuccess(xhr.responseText);
      } else {
        options.onFailure('The server answered ' + xhr.status + '.');
      }
    };
    xhr.onerror = function () { options.onFailure('The request failed.'); };
    xhr.ontimeout = function () { options.onFailure('The request timed out.'); };
    xhr.send(options.content);
  }
};
