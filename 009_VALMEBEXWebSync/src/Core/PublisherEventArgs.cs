namespace VALMEBEX.WebSync.Core
{
	/// <summary>
	/// Provides information for the events a publisher raises around a publication. Setting
	/// <see cref="Cancel"/> stops the publication (before) or its callbacks (after).
	/// </summary>
	public abstract class PublisherEventArgs
	{
		public Publisher Publisher { get; internal set; }
		public bool Cancel { get; set; }
	}
}
