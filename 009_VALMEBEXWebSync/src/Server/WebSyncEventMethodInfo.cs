/*
 * Plain data holders: one groups a list of event method records with a single WebSyncEventArgs,
 * and the other keeps a method's invoker, Execution value, event type, unsigned priority and
 * reflected MethodInfo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VALMEBEX.WebSync.Utilities;
using VALMEBEX.WebSync.Server;

namespace VALMEBEX.WebSync.Server
{
    internal class FireAndForgetEvents
    {
        public List<WebSyncEventMethodInfo> Infos { get; set; }
        public WebSyncEventArgs Args { get; set; }
    }

    internal class WebSyncEventMethodInfo
    {
        public FastInvokeHandler MethodInvoker { get; set; }
        public Execution Execution { get; set; }
        public EventType EventType { get; set; }
        public UInt32 Priority { get; set; }
        public MethodInfo MethodInfo { get; set; }
    }
}
