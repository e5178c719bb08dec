using System;

namespace VALMEBEX.WebSync.Server.Threads
{
    /// <summary>
    /// Represents a request that is waiting for messages.
    /// </summary>
    internal class WaitRequest
    {
        /// <summary>
        /// The id of the client.
        /// </summary>
        internal string ClientId { get; private set; }

        /// <summary>
        /// The ClientIdentity class instance of this request.
        /// </summary>
        internal Providers.ClientIdentity clientIdentity { get; private set; }

        /// <summary>
        /// The DateTime this waiting request was
        /// created.  Used for checking timeouts.
        /// </summary>
        internal DateTime DateTimeAdded { get; private set; }

        /// <summary>
        /// The AsyncResult where the response should be
        /// applied.
        /// </summary>
        internal AsyncResult Result { get; private set; }

        /// <summary>
        /// The id of the connection request, will be included 
        /// in the response to the connect() request.
        /// </summary>
        internal string Id { get; private set; }

        /// <summary>
        /// The timestamp of the connection request, will be incuded
        /// in the response to the connect() request.
        /// </summary>
        internal DateTime Timestamp { get; private set; }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="clientId">Id of the client.</param>
        /// <param name="result">An AsyncResult for applying the Response.</param>
        /// <param name="id">The message id of the current request.</param>
        /// <param name="timestamp">The timestamp of the current request.</param>
        internal WaitRequest(string clientId, AsyncResult result, string id,
            DateTime timestamp)
        {
            ClientId = clientId;
            // Local time is used both here and in IsTimedOut, so the two readings are consistent.
            // A clock change can still shift the timeout.
            DateTimeAdded = DateTime.Now;
            Result = result;
            Id = id;
            Timestamp = timestamp;
            // The identity pairs the client id with the result's DomainKey. It is the key used to
            // look up this request's messages.
            clientIdentity = new Providers.ClientIdentity(clientId, result.DomainKey);
        }

        /// <summary>
        /// Checks if the wait request has timed out by ((DateTime.Now + -milliseconds) > DateTimeAdded).
        /// </summary>
        /// <param name="timeout">The number milliseconds to wait before returning true.</param>
        /// <returns>True if the request has timed out, False if it has not.</returns>
        internal bool IsTimedOut(int timeout)
        {
            // This returns true once DateTimeAdded is strictly before now minus timeout. For
            // example, with timeout 25000, a request added at 10:00:00 times out just after
            // 10:00:25.
            DateTime now = DateTime.Now;
            DateTime target = now.AddMilliseconds(-timeout);
            long targetTicks = target.Ticks;
            return DateTimeAdded.Ticks < targetTicks;
        }
    }
}
