namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	#region Response

	internal class PublisherResponseArgs
	{
		public Publication[] Response { get; set; }
		public int Latency { get; set; }
		public Exception Exception { get; set; }
		public object State { get; set; }
	}

	#endregion

	#region Input

	/// <summary>
	/// Arguments encapsulating publication information.
	/// </summary>
	public abstract class PublisherInputArgs<TComplete, TException>
	{
		/// <summary>
		/// Sets an indicator controlling whether the publication runs asynchronously or not (overriding the default in
		/// the publisher).
		/// </summary>
		public bool? Synchronous { get; set; }
		
		/// <summary>
		/// Specifies a callback that fires when a publication succeeds.
		/// </summary>
		public abstract SingleCallback<TComplete> OnComplete { get; set; }

		/// <summary>
		/// Specifies a callback that fires when an exception occurs while publishing.
		/// </summary>
		public abstract SingleCallback<TException> OnException { get; set; }
	}

	/// <summary>
	/// Arguments encapsulating publication information.
	/// </summary>
	public class PublicationArgs : PublisherInputArgs<PublicationCompleteArgs, PublicationExceptionArgs>
	{
		private Publication _Publication;
		private Publication[] _Publications;

		/// <inheritdoc />
		public override SingleCallback<PublicationCompleteArgs> OnComplete { get; set; }

		/// <inheritdoc />
		public override SingleCallback<PublicationExceptionArgs> OnException { get; set; }

		/// <summary>
		/// Sets the publication to publish.  Calling <see cref="Publication"/> will overwrite the 
		/// <see cref="Publications"/> array to a single-item array containing the message.  Calling
		/// <see cref="Publications"/> will set this property to reference the first publication in
		/// <see cref="Publications"/>.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		public Publication Publication
		{
			// Returns the first item of Publications when one exists, so after setting
			// Publications this reflects its first element.
			get
			{
				if (Publications == null || Publications.Length == 0)
					return _Publication; // should be null anyway

				return Publications[0];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				else
				{
					_Publication = value;
					// Setting a single publication replaces any earlier array with a one-item
					// array.
					Publications = new[] { _Publication };
				}
			}
		}

		/// <summary>
		/// Sets the publications to publish.  After calling <see cref="Publications"/>, the
		/// <see cref="Publication"/> property references the first publication in this array.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null or contains null elements.</exception>
		public Publication[] Publications
		{
			get { return _Publications; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				// Null elements are rejected up front so serialization never meets a null
				// publication; an empty array is still accepted here.
				foreach (var publication in value)
				{
					if (publication == null)
						throw new ArgumentNullException();
				}

				_Publications = value;
			}
		}
	}

	#endregion

	#region Output

	public abstract class PublisherOutputArgs
	{
		public int Latency { get; set; }
		public Publisher Publisher { get; set; }
	}

	public abstract class PublisherCompleteArgs : PublisherOutputArgs
	{
	}

	/// <summary>
	/// Arguments encapsulating publication information.
	/// </summary>
	public class PublicationCompleteArgs : PublisherCompleteArgs
	{
		private Publication[] _Publications;

		/// <summary>
		/// Gets or sets the publication the publish operation was performed on.  Calling <see cref="Publication"/> will
		/// use the first <see cref="Publication"/> in <see cref="Publications"/>.
		/// </summary>
		public Publication Publication
		{
			get
			{
				if (_Publications == null || _Publications.Length == 0)
					return null;

				return _Publications[0];
			}
			// Setting null clears the array; any other value replaces the array with a single
			// item.
			set
			{
				if (value == null)
				{
					_Publications = null;
				}
				else
				{
					_Publications = new[] {value};
				}
			}
		}

		/// <summary>
		/// Gets or sets the publications the publish operation was performed on.
		/// </summary>
		public Publication[] Publications
		{
			get { return _Publications; }
			set { _Publications = value; }
		}
	}

	public abstract class PublisherExceptionArgs : PublisherOutputArgs
	{
		public Exception Exception { get; set; }
	}

	/// <summary>
	/// Arguments encapsulating publication exception information.
	/// </summary>
	public class PublicationExceptionArgs : PublisherExceptionArgs
	{
	}

	#endregion
}
