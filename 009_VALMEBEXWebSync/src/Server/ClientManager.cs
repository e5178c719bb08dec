/*
 * Serves the WebSync browser client script and its HTML frame page. Deliver chooses between them
 * by the "frame" query flag, and GetFrame and GetClient build the text from embedded resources,
 * pass it through registered script modifier methods and cache the result per instance. Script
 * modifier methods are found by reflection when an instance is constructed and kept in a static
 * map from ScriptType to lists. FireScriptModifier collects the lists whose key covers the
 * requested type and calls each method in priority order on one shared args object. The Build
 * methods are static and fall back to this assembly and a default resource path when given null.
 */
namespace VALMEBEX.WebSync.Server
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Web;
  using Dean.Edwards;
  using VALMEBEX.WebSync.Core;
  using VALMEBEX.WebSync.Utilities;

  internal class ClientManager : Manager
  {
    #region Fields

    #region Private

    /// <summary>
    /// Maps each ScriptType value declared on an attribute to a List of
    /// WebSyncScriptModifierMethodInfo; it is static, so every instance reads the same
    /// registrations.
    /// </summary>
    private static Hashtable ScriptModifierMethodInfosMapping = new Hashtable();
    private static readonly string Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
    private static string Copyright = "Copyright 2008+ Contoso Ltd. All rights reserved.";

    /// <summary>
    /// Generated output keyed by URL text; entries are never removed here, and a null or empty
    /// entry is treated as a miss and rebuilt.
    /// </summary>
    private Hashtable cache = new Hashtable();


    #endregion Fields

    #endregion

    #region Constructors and Destructors

    #region Internal

    /// <summary>
    /// This constructor, which is internal, is called when the server instantiates the server.
    /// It will check all loaded assembly/module files for the script modifier attribute.
    /// </summary>
    internal ClientManager()
      : base()
    {
      // The base class supplies each candidate MethodInfo, and registration keeps only those
      // carrying the script modifier attribute.
      CacheMethods(delegate(MethodInfo methodInfo) { RegisterScriptModifierMethod(methodInfo); });

      // The static notice gets the prefix, so the change is seen by all instances and appears in
      // the comment line of every generated frame and client.
      Copyright = "WebSync Community, " + ClientManager.Copyright;
    }

    #endregion

    #endregion

    #region Internal Methods

    #region Registration

    /// <summary>
    /// Delegates to the base RegisterMethod, whose callback builds an info record from the
    /// attribute and adds it to the list for its ScriptType unless an equivalent method is already
    /// listed, so registering the same method twice leaves one entry.
    /// </summary>
    internal static bool RegisterScriptModifierMethod(MethodInfo methodInfo)
    {
      return RegisterMethod<WebSyncScriptModifierAttribute, WebSyncScriptModifierArgs>(methodInfo, "WebSync script modifier",
      delegate(WebSyncScriptModifierAttribute attribute, MethodInfo mi)
      {
        WebSyncScriptModifierMethodInfo info = new WebSyncScriptModifierMethodInfo();
        info.ScriptType = attribute.ScriptType;
        info.Priority = attribute.Priority;
        // FireScriptModifier calls this invoker delegate rather than the MethodInfo.
        info.MethodInvoker = DynamicCalls.GetMethodInvoker(methodInfo);
        info.MethodInfo = methodInfo;

        List<WebSyncScriptModifierMethodInfo> infos;
        // The Hashtable indexer yields null for a missing key, so the first method for a
        // ScriptType creates and stores its list.
        if (ClientManager.ScriptModifierMethodInfosMapping[attribute.ScriptType] != null)
        {
          infos = ClientManager.ScriptModifierMethodInfosMapping[attribute.ScriptType] as List<WebSyncScriptModifierMethodInfo>;
        }
        else
        {
          infos = new List<WebSyncScriptModifierMethodInfo>();
          ClientManager.ScriptModifierMethodInfosMapping[attribute.ScriptType] = infos;
        }

        // Duplicates are detected with IsEquivalent rather than reference equality.
        if (!infos.Any(x => ExtensionMethods.IsEquivalent(x.MethodInfo, info.MethodInfo)))
        {
          if (ClientManager.Log.IsDebugEnabled)
          {
            ClientManager.Log.DebugFormat("Found script modifier method, ", info.MethodInfo);
          }

          infos.Add(info);
        }
      });
    }

    /// <summary>
    /// Removes entries whose MethodInfo compares equal with == and whose ScriptType and Priority
    /// match the attribute; the removal count is added to the base method's running total.
    /// </summary>
    internal static bool UnregisterScriptModifierMethod(MethodInfo methodInfo)
    {
      return UnregisterMethod<WebSyncScriptModifierAttribute>(methodInfo,
      delegate(WebSyncScriptModifierAttribute attribute, MethodInfo mi, ref int removed)
      {
        if (ClientManager.ScriptModifierMethodInfosMapping[attribute.ScriptType] != null)
        {
          List<WebSyncScriptModifierMethodInfo> infos = ClientManager.ScriptModifierMethodInfosMapping[attribute.ScriptType] as List<WebSyncScriptModifierMethodInfo>;
          removed += infos.RemoveAll(info => info.MethodInfo == methodInfo && info.ScriptType == attribute.ScriptType && info.Priority == attribute.Priority);
        }
      });
    }

    #endregion

    #region Client Event Firing

    /// <summary>
    /// Runs every matching modifier in ascending Priority and writes the final text back through
    /// the ref parameters; List.Sort is not stable, so methods with equal priority run in no fixed
    /// order.
    /// </summary>
    internal static void FireScriptModifier(ScriptType scriptType, HttpRequestBase request, ref string body, ref string header)
    {
      List<WebSyncScriptModifierMethodInfo> webSyncScriptModifierMethodInfos = null;
      foreach (ScriptType key in ClientManager.ScriptModifierMethodInfosMapping.Keys)
      {
        // A key matches when it holds every bit of the requested type, e.g. a key of Client|Frame
        // matches a request for Client.
        if ((key & scriptType) == scriptType)
        {
          if (webSyncScriptModifierMethodInfos == null)
          {
            webSyncScriptModifierMethodInfos = new List<WebSyncScriptModifierMethodInfo>();
          }

          // Entries are copied into a local list, so the sort below never reorders the stored
          // lists.
          webSyncScriptModifierMethodInfos.AddRange(ClientManager.ScriptModifierMethodInfosMapping[key] as List<WebSyncScriptModifierMethodInfo>);
        }
      }

      // With no matching modifiers, body and header are returned unchanged.
      if (webSyncScriptModifierMethodInfos == null || webSyncScriptModifierMethodInfos.Count == 0) return;

      // Highest priority (lowest value) first
      webSyncScriptModifierMethodInfos.Sort((x, y) => x.Priority.CompareTo(y.Priority));

      // One args object is passed to every method, so each one sees the edits made by those before
      // it.
      WebSyncScriptModifierArgs args = new WebSyncScriptModifierArgs();
      args.Body = body;
      args.Header = header;
      args.HttpRequest = request;

      foreach (WebSyncScriptModifierMethodInfo webSyncScriptModifierMethodInfo in webSyncScriptModifierMethodInfos)
      {
        try
        {
          // Called with a null target and the argument pair (null, args).
          webSyncScriptModifierMethodInfo.MethodInvoker(null, new object[] { null, args });
        }
        catch (Exception e)
        {
          // A failing method is logged and skipped; any edits it made to args before throwing are
          // kept.
          ClientManager.Log.Error(String.Format("Unknown error while firing {0} method for script modifier.", webSyncScriptModifierMethodInfo.MethodInfo.Name), e);
        }
      }

      // A modifier that sets Body or Header to null yields an empty string.
      body = args.Body ?? String.Empty;
      header = args.Header ?? String.Empty;
    }

    #endregion

    #endregion

    #region Built-in handler

    #region Implementation

    /// <summary>
    /// Output is marked publicly cacheable for one year, so clients may not request it again until
    /// it expires.
    /// </summary>
    internal void Deliver(HttpContextBase context)
    {
      context.Response.Clear();
      context.Response.Cache.SetExpires(DateTime.Now.AddYears(1));
      context.Response.Cache.SetCacheability(HttpCacheability.Public);

      if (ClientManager.IsFrame(context.Request))
      {
        context.Response.ContentType = "text/html";
        context.Response.Write(GetFrame(context.Request));
      }
      else
      {
        context.Response.ContentType = "text/javascript";
        context.Response.Write(GetClient(context.Request));
      }
    }

    #endregion

    #region Static Helpers

    internal static bool IsFrame(HttpRequestBase request)
    {
      return ClientManager.TestBooleanQueryParameter(request, "frame");
    }

    internal static bool IsDebug(HttpRequestBase request)
    {
      return ClientManager.TestBooleanQueryParameter(request, "debug");
    }

    /// <summary>
    /// True when the parameter is present with any value other than "false" in any case, e.g.
    /// debug=1 is true and debug=False is false.
    /// </summary>
    internal static bool TestBooleanQueryParameter(HttpRequestBase request, string parameterName)
    {
      if (request == null || request.QueryString == null || String.IsNullOrEmpty(parameterName)) return false;
      return request.QueryString[parameterName] != null && !request.QueryString[parameterName].Equals("false", StringComparison.InvariantCultureIgnoreCase);
    }

    #endregion

    #region Instance Helpers

    /// <summary>
    /// Cached by RawUrl alone; on a miss the frame is built, passed through Frame modifiers and
    /// prefixed with the notice comment and header.
    /// </summary>
    internal string GetFrame(HttpRequestBase request)
    {
      bool debug = ClientManager.IsDebug(request);

      string cachedBuiltInClientFrame = this.cache[request.RawUrl] as string;

      if (!String.IsNullOrEmpty(cachedBuiltInClientFrame))
      {
        return cachedBuiltInClientFrame;
      }
      else
      {
        string body;
        string header;
        ClientManager.BuildFrame(request, ClientManager.Version, null, null, out body, out header);
        ClientManager.FireScriptModifier(ScriptType.Frame, request, ref body, ref header);
        cachedBuiltInClientFrame = "<!-- " + ClientManager.Copyright + " -->\n\n" + header + "\n\n" + body;

        this.cache[request.RawUrl] = cachedBuiltInClientFrame;
        return cachedBuiltInClientFrame;
      }
    }

    /// <summary>
    /// The "cs" query value is kept only if IsLocalScriptUrl accepts it; otherwise the configured
    /// client handler path or "client.ashx" is used, with the request's debug and v values copied
    /// onto it.
    /// </summary>
    internal static void BuildFrame(HttpRequestBase request, string version, Assembly assembly, string baseResourcePath, out string body, out string header)
    {
      string clientScriptUrl = request.QueryString["cs"];
      if (!String.IsNullOrEmpty(clientScriptUrl) && !ClientManager.IsLocalScriptUrl(clientScriptUrl))
      {
        clientScriptUrl = null;
      }
      if (String.IsNullOrEmpty(clientScriptUrl))
      {
        // ClientHandler is tried first, then SessionClientHandler.
        if (!Config.TryGetHttpHandlerPath(typeof(ClientHandler).FullName, false, out clientScriptUrl)
          && !Config.TryGetHttpHandlerPath(typeof(SessionClientHandler).FullName, false, out clientScriptUrl))
        {
          clientScriptUrl = "client.ashx";
        }

        // Only debug and v are forwarded; a local "cs" value is used as given, without them.
        foreach (string key in request.QueryString.AllKeys)
        {
          // Only acceptable querystring arguments
          if (key == "debug" || key == "v")
          {
            clientScriptUrl = ClientManager.AddToQuery(clientScriptUrl, key, request.QueryString[key]);
          }
        }
      }

      // The page placeholder receives the URL escaped by EscapeUrlForPage.
      body = ClientManager.GetEmbeddedResource(assembly, baseResourcePath, "fm.network.frame.htm").Replace("!{JSClientSource}", ClientManager.EscapeUrlForPage(clientScriptUrl));
      header = "<!-- WebSync Client Frame, Version " + version + " -->";
    }

    /// <summary>
    /// Built output is cached after packing, so later hits skip both the modifiers and the packer.
    /// </summary>
    internal string GetClient(HttpRequestBase request)
    {
      bool debug = ClientManager.IsDebug(request);
      // The key includes the authority because BuildClient can write request.Url.Authority into
      // the script.
      string builtInClient = this.cache[request.Url.Authority + request.RawUrl] as string;

      if (!String.IsNullOrEmpty(builtInClient))
      {
        return builtInClient;
      }
      else
      {
        string body;
        string header;
        ClientManager.BuildClient(request, ClientManager.Version, null, null, out body, out header);
        ClientManager.FireScriptModifier(ScriptType.Client, request, ref body, ref header);
        // Non-debug output is packed after modifiers run, so modifiers always see the unpacked
        // source.
        if (!debug)
        {
          ECMAScriptPacker packer = new ECMAScriptPacker(ECMAScriptPacker.PackerEncoding.Normal, true, true);
          body = packer.Pack(body);
        }

        builtInClient = "/* " + ClientManager.Copyright + " */\n\n" + header + "\n\n" + body;

        this.cache[request.Url.Authority + request.RawUrl] = builtInClient;
        return builtInClient;
      }
    }

    /// <summary>
    /// Resolves handler paths, makes relative ones absolute under ApplicationPath, e.g. "/app/"
    /// plus "request.ashx" gives "/app/request.ashx", then prepends a line of fmWebSync variables
    /// to the concatenated scripts.
    /// </summary>
    internal static void BuildClient(HttpRequestBase request, string version, Assembly assembly, string baseResourcePath, out string body, out string header)
    {
      bool debug = ClientManager.IsDebug(request);

      string serverScriptPath;
      if (!Config.TryGetHttpHandlerPath(typeof(RequestHandler).FullName, false, out serverScriptPath)
        && !Config.TryGetHttpHandlerPath(typeof(SessionRequestHandler).FullName, false, out serverScriptPath))
      {
        serverScriptPath = "request.ashx";
      }

      string clientScriptPath;
      if (!Config.TryGetHttpHandlerPath(typeof(ClientHandler).FullName, false, out clientScriptPath)
        && !Config.TryGetHttpHandlerPath(typeof(SessionClientHandler).FullName, false, out clientScriptPath))
      {
        clientScriptPath = "client.ashx";
      }

      if (!serverScriptPath.StartsWith("/"))
      {
        serverScriptPath = request.ApplicationPath.TrimEnd(new char[] { '/' }) + "/" + serverScriptPath;
      }

      if (!clientScriptPath.StartsWith("/"))
      {
        clientScriptPath = request.ApplicationPath.TrimEnd(new char[] { '/' }) + "/" + clientScriptPath;
      }

      // An empty Host falls back to the request authority, and an empty StreamHost falls back to
      // the resulting Host.
      string host = Config.Current.Server.Host;
      string streamHost = Config.Current.Server.StreamHost;

      if (String.IsNullOrEmpty(host)) host = request.Url.Authority;
      if (String.IsNullOrEmpty(streamHost)) streamHost = host;

      // fmWebSyncVersionSpecified is true whenever a "v" key is in the query, whatever its value.
      StringBuilder builder = new StringBuilder(String.Concat("var fmWebSyncHost = '", host, "', fmWebSyncStreamHost = '", streamHost, "', fmWebSyncClientPath = '", clientScriptPath, "', fmWebSyncRequestPath = '", serverScriptPath, "', fmWebSyncClientScriptUrl = '", request.Url, "', fmWebSyncVersion = '", version, "', fmWebSyncVersionSpecified = ", request.QueryString.AllKeys.Contains("v").ToString().ToLowerInvariant(), ", fmWebSyncDebug = ", debug.ToString().ToLowerInvariant(), ";", Environment.NewLine));

      // Concatenated in this order, each followed by a newline.
      string[] scripts = {
        "fm.utilities.utilities.js",
        "fm.utilities.json.js",
        "fm.network.jsonp.js",
        "fm.network.xhr.js",
        "fm.network.postmessage.js",
        "fm.network.request.js",
        "fm.websync.object.js",
        "fm.websync.args.js",
        "fm.websync.config.js",
        "fm.websync.client.js",
        "fm.websync.extensions.meta.js",
        "fm.websync.extensions.publishingClient.js",
        };

      foreach (string script in scripts)
      {
        builder.Append(ClientManager.GetEmbeddedResource(assembly, baseResourcePath, script) + Environment.NewLine);
      }

      body = builder.ToString();
      header = "/* WebSync Client, Version " + version + " */";
    }

    /// <summary>
    /// Both overloads pass straight through to BaseClient.AddQueryToUrl.
    /// </summary>
    internal static string AddToQuery(string url, string key)
    {
      return BaseClient.AddQueryToUrl(url, key);
    }

    internal static string AddToQuery(string url, string key, string value)
    {
      return BaseClient.AddQueryToUrl(url, key, value);
    }

    private static bool IsLocalScriptUrl(string url)
    {
      if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\")) return false;
      foreach (char c in url)
      {
        if (c < ' ') return false;
        if (c == '/' || c == '?' || c == '#') return true;
        if (c == ':') return false;
      }
      return true;
    }

    /// <summary>
    /// Percent-encodes quotes, angle brackets, backslash, backtick and whitespace, e.g. a space
    /// becomes "%20" and '"' becomes "%22".
    /// </summary>
    private static string EscapeUrlForPage(string url)
    {
      if (String.IsNullOrEmpty(url)) return url;

      StringBuilder escaped = new StringBuilder(url.Length);
      foreach (char c in url)
      {
        switch (c)
        {
          case '"':
          case '\'':
          case '<':
          case '>':
          case '\\':
          case '`':
          case ' ':
          case '\r':
          case '\n':
          case '\t':
            escaped.Append('%').Append(((int)c).ToString("X2"));
            break;
          default:
            escaped.Append(c);
            break;
        }
      }

      return escaped.ToString();
    }

    internal static string AppendScheme(string url, string scheme)
    {
      if (url.StartsWith("http://") || url.StartsWith("https://"))
      {
        return url;
      }

      return scheme + "://" + url;
    }

    /// <summary>
    /// With the defaults, "fm.websync.client.js" resolves to
    /// "VALMEBEX.WebSync.Server.JavaScript.fm.websync.client.js"; empty content comes back as null.
    /// </summary>
    internal static string GetEmbeddedResource(Assembly assembly, string basePath, string relativeFileName)
    {
      if (assembly == null) assembly = Assembly.GetExecutingAssembly();
      if (String.IsNullOrEmpty(basePath)) basePath = "VALMEBEX.WebSync.Server.JavaScript";

      string name = basePath + "." + relativeFileName;
      string content = EmbeddedResource.GetString(assembly, name);

      if (String.IsNullOrEmpty(content)) return null;
      return content;
    }

    #endregion

    #endregion
  }

  /// <summary>
  /// One registered modifier: its type filter, sort priority, invoker and the MethodInfo used for
  /// duplicate and removal checks.
  /// </summary>
  internal class WebSyncScriptModifierMethodInfo
  {
    public FastInvokeHandler MethodInvoker { get; set; }
    public ScriptType ScriptType { get; set; }
    public UInt32 Priority { get; set; }
    public MethodInfo MethodInfo { get; set; }

    #region Constructors and Destructors

    #region Public

    public WebSyncScriptModifierMethodInfo()
      : base()
    {
    }

    #endregion

    #endregion

  }
}
