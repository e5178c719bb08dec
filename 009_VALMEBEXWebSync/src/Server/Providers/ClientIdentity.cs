namespace VALMEBEX.WebSync.Server.Providers
{
    /// <summary>
    /// Identifies a client by its id within a domain. Two identities with the same client id and
    /// domain key are equal, so a new instance finds the entry stored under another one.
    /// </summary>
    public class ClientIdentity
    {
        public ClientIdentity(string clientId, string domainKey)
        {
            ClientId = clientId;
            DomainKey = domainKey;
        }

        public string ClientId { get; private set; }
        public string DomainKey { get; private set; }

        public override bool Equals(object obj)
        {
            ClientIdentity other = obj as ClientIdentity;
            return other != null && other.ClientId == ClientId && other.DomainKey == DomainKey;
        }

        public override int GetHashCode()
        {
            return (ClientId == null ? 0 : ClientId.GetHashCode()) ^ (DomainKey == null ? 0 : DomainKey.GetHashCode());
        }
    }
}
