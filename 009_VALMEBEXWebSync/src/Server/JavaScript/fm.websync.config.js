// fm.websync.config: where the client finds the server, made from the values the server writes
// before these scripts (fmWebSyncHost, fmWebSyncRequestPath, ...), and how long it waits.
fm.websync = fm.websync || {};
fm.websync.config = (function () {
  // The scheme the page loaded this script with.
  var scheme = fmWebSyncClientScriptUrl.substring(0, fmWebSyncClientScriptUrl.indexOf('//'));
  var frameUrl = scheme + '//' + fmWebSyncHost + fmWebSyncClientPath + '?frame=true';

  return {
    requestUrl: scheme + '//' + fmWebSyncHost + fmWebSyncRequestPath,
    streamRequestUrl: scheme + '//' + fmWebSyncStreamHost + fmWebSyncRequestPath,
    frameUrl: fmWebSyncVersionSpecified ? fm.utilities.addQuery(frameUrl, 'v', fmWebSyncVersion) : frameUrl,
    requestTimeout: 15000,
    // Longer than the server holds a connect request open.
    streamRequestTimeout: 40000,
    debug: fmWebSyncDebug
  };
})();
