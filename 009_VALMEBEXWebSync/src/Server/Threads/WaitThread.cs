using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using VALMEBEX.WebSync.Server.Providers;

namespace VALMEBEX.WebSync.Server.Threads
{
    /// <summary>
    /// Handles distributing messages to waiting requests.
    /// </summary>
    internal class WaitThread
    {
        /// <summary>
        /// The log for events in this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger
            (typeof(WaitThread));

        /// <summary>
        /// The calculated number of responses it should send before 
        /// yielding a short duration of time.
        /// </summary>
        private static int YieldAfterResponses;


        /// <summary>
        /// Holds the requests to be handled.
        /// </summary>
        private FunnelQueue<WaitRequest> RequestQueue = new FunnelQueue<WaitRequest>();

        /// <summary>
        /// The provider that will pickup messages for the waiting requests.
        /// </summary>
        private Provider Provider;


        /// <summary>
        /// Prevents some of the optimization that a compiler does.
        /// </summary>
        private volatile bool HasRequests;

        /// <summary>
        /// Prevents some of the optimization that a compiler does.
        /// </summary>
        private volatile bool ShuttingDown;

        
        /// <summary>
        /// The thread handling the iterating of the requests.
        /// </summary>
        private Thread Thread;

        /// <summary>
        /// A counter to keep track of when the thread should yield.
        /// </summary>
        private int PostProcessCounter;

        /// <summary>
        /// The interval at which the thread will process the queued requests.
        /// </summary>
        private int DistributeInterval = Config.Current.Server.DistributeInterval;

        /// <summary>
        /// The number of miliseconds before a connect() should timeout.
        /// </summary>
        private int Timeout = Config.Current.Server.Timeout;

        
        
        /// <summary>
        /// Creates a new wait thread.
        /// </summary>
        /// <param name="provider">The provider that will pickup messages for the waiting requests.</param>
        internal WaitThread(Provider provider)
        {
            // Each WaitThread instance has its own provider, but YieldAfterResponses below is
            // static, so the last constructed instance sets the yield rate for all of them.
            Provider = provider;

            int workerThreadMax, completionPortThreadMax;
            System.Threading.ThreadPool.GetMaxThreads(out workerThreadMax,
                out completionPortThreadMax);
            // The worker thread ceiling is divided across processors and then by ten. For example,
            // 400 workers on 4 processors gives 10, so the loop sleeps briefly after every 10
            // responses. Math.Max keeps the value at least 1, because a 0 would never equal the
            // counter in PostProcess and the loop would never yield.
            YieldAfterResponses = Math.Max
                (workerThreadMax / Environment.ProcessorCount / 10, 1);

            Log.Info("Starting wait thread (yield after " +
                YieldAfterResponses + " responses).");

            // A background thread does not keep the process alive. Shutdown has to wait on
            // HasRequests if queued requests must be answered before exit.
            Thread = new Thread(Loop);
            Thread.IsBackground = true;
            Thread.Start();
        }

        /// <summary>
        /// Queues up a request.
        /// </summary>
        /// <param name="request"></param>
        internal void QueueRequest(WaitRequest request)
        {
            // Null requests are dropped here, so the loop can read request.clientIdentity without
            // a null check.
            if (request == null) { return; }

            RequestQueue.Add(request);
        }

        /// <summary>
        /// Shuts down the wait thread.
        /// </summary>
        internal void Shutdown()
        {
            // ShuttingDown does not stop new requests from being queued. It only lets the loop
            // exit once a pass finds the queue empty.
            this.ShuttingDown = true;

            // let any remaining waiting requests complete
            while (this.HasRequests)
            {
                Thread.Sleep(1);
            }
        }


        /// <summary>
        /// Loops processing the requests.
        /// </summary>
        private void Loop()
        {
            while (true)
            {
                try
                {
                    // Length is read once, and both passes walk exactly that many nodes. Requests
                    // added after this read are picked up on the next pass.
                    int requestCount = this.RequestQueue.Length;
                    // HasRequests is written only here, once per pass. Shutdown polls it and
                    // returns when a pass sees an empty queue.
                    this.HasRequests = (requestCount > 0);

                    // will only exit here if shutting down
                    if (!this.HasRequests && this.ShuttingDown)
                    {
                        break;
                    }

                    if (HasRequests)
                    {
                        // Identities are collected first so that all waiting clients are served by
                        // one provider call, not one call per request.
                        ClientIdentity[] clientIdentity = new ClientIdentity[requestCount];

                        // load up an array of the request ids
                        FunnelQueue<WaitRequest>.Node previousNode = null;
                        FunnelQueue<WaitRequest>.Node currentNode =
                            this.RequestQueue.First;
                        for (int i = 0; i < requestCount; ++i)
                        {
                            FunnelQueue<WaitRequest>.Node nextNode =
                                currentNode.Next;

                            WaitRequest request = currentNode.Value;
                            clientIdentity[i] = request.clientIdentity;

                            previousNode = currentNode;
                            currentNode = nextNode;
                        }

                        // The result may be null or may lack some identities. Any request with no
                        // list is treated as having no messages.
                        ClientMessages clientMessages =
                            Provider._GetClientMessages(clientIdentity);

                        // The walk restarts from First. previousNode tracks the last kept node so
                        // that Remove can unlink the current node from a singly linked queue.
                        previousNode = null;
                        currentNode = this.RequestQueue.First;
                        for (int j = 0; j < requestCount; ++j)
                        {
                            FunnelQueue<WaitRequest>.Node nextNode =
                                currentNode.Next;

                            WaitRequest request = currentNode.Value;
                            List<Core.Message> messages = null;
                            if (clientMessages != null && clientMessages.Count > 0)
                            {
                                clientMessages.TryGetValue(
                                    request.clientIdentity, out messages);
                            }
                            // there is a valid list that has messages
                            // distribute the messages and remove the request
                            if (messages != null && messages.Count > 0)
                            {
                                // The node is unlinked before delivery and previousNode is left
                                // unchanged, because the node before the next one is still the
                                // last kept node.
                                this.RequestQueue.Remove(currentNode, previousNode);
                                DeliverMessages(request, messages);
                                currentNode = nextNode;

                                // do some post processing
                                PostProcess();
                            }
                            // there are no messages, check if the request has timed out,
                            // if it has remove it and deliver a timeout response
                            else if (request.IsTimedOut(this.Timeout))
                            {
                                // Same unlink rule as above: only kept nodes advance previousNode.
                                this.RequestQueue.Remove(currentNode, previousNode);
                                DeliverTimeout(request);
                                currentNode = nextNode;

                                // do some post processing
                                PostProcess();
                            }
                            // there are no messages & the request has not timed out
                            else
                            {
                                previousNode = currentNode;
                                currentNode = nextNode;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // something really bad happened, kill all requests
                    Log.Error("Unknown error in wait thread.", ex);
                    try
                    {
                        int remaining = this.RequestQueue.Length;
                        for (int k = 0; k < remaining; ++k)
                        {
                            FunnelQueue<WaitRequest>.Node node = this.RequestQueue.First;
                            this.RequestQueue.Remove(node, null);
                            DeliverTimeout(node.Value);
                        }
                    }
                    catch (Exception drainEx)
                    {
                        Log.Error("Unknown error in wait thread.", drainEx);
                    }
                }

                // Every pass sleeps DistributeInterval, even after an exception, so a request
                // waits up to about that long past its messages or its timeout.
                Thread.Sleep(this.DistributeInterval);
            }
        }

        /// <summary>
        /// Delivers a timeout response to the client.
        /// </summary>
        /// <param name="request">The request to deliver the response to.</param>
        private static void DeliverTimeout(WaitRequest request)
        {
            // Errors are logged and swallowed, so one failing result cannot abort the pass. The
            // request has already left the queue at this point, so it is not retried.
            try
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Responding with timeout (" +
                        (DateTime.Now - request.DateTimeAdded).TotalMilliseconds + " ms).");
                }

                // The response repeats the original request Id and Timestamp so the client can
                // match it to its connect request.
                Core.Message message = MessageUtility.BuildConnectResponse(
                    request.ClientId, true, null, null, null, request.Id,
                    request.Timestamp);
                
                request.Result.AddMessageToResult(message);

                // signal completion
                request.Result.SetCompleted();
            }
            catch (Exception ex)
            {
                Log.Error("Unknown error responding to timeout.", ex);
            }
        }

        /// <summary>
        /// Delivers a set of messages to the client.
        /// </summary>
        /// <param name="request">The request to deliver the response to.</param>
        /// <param name="messages">The messages to deliver to the client.</param>
        private static void DeliverMessages(WaitRequest request, List<Core.Message> messages)
        {
            // Same rule as DeliverTimeout: failures are logged, and the request stays removed.
            try
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Responding with new messages.");
                }

                request.Result.AddMessagesToResult(messages);
                request.Result.SetCompleted();
            }
            catch (Exception ex)
            {
                Log.Error("Unknown error delivering messages.", ex);
            }
        }

        /// <summary>
        /// Yield every YieldAfterResponses responses.
        /// </summary>
        private void PostProcess()
        {
            PostProcessCounter++;
            // The counter is compared with == and reset to 0. It counts both message and timeout
            // responses across passes.
            if (PostProcessCounter == YieldAfterResponses)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Yielding after response.");
                }
                this.PostProcessCounter = 0;

                // yield for given ms, IIS will process other pending threads
                Thread.Sleep(1);
            }
        }
    }
}
