// fm.utilities: the namespace of every script of the client and the small helpers they share.
var fm = fm || {};
fm.utilities = fm.utilities || {};

// Copies the source's own members onto the target and returns the target.
fm.utilities.extend = function (target, source) {
  for (var name in source) {
    if (source.hasOwnProperty(name)) {
      target[name] = source[name];
    }
  }
  return target;
};

fm.utilities.addQuery = function (url, key, value) {
  return url + (url.indexOf('?') < 0 ? '?' : '&') + encodeURIComponent(key) + '=' + encodeURIComponent(value);
};

// The scheme and host of an absolute url, e.g. "http://example.com:8080".
fm.utilities.getOrigin = function (url) {
  var match = /^([a-z][a-z0-9+.\-]*:\/\/[^\/?#]+)/i.exec(url);
  return match ? match[1].toLowerCase() : null;
};

fm.utilities.isSameOrigin = function (url) {
  return fm.utilities.getOrigin(url) == fm.utilities.getOrigin(window.location.href);
};
