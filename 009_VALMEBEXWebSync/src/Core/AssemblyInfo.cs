using System.Runtime.CompilerServices;

// The server builds its replies from the Bayeux wire types and the internal message members.
[assembly: InternalsVisibleTo("VALMEBEX.WebSync.Server")]
