namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Represents a high-level object that is serializable.  WebSync message classes (such as <see cref="Subscription"/> objects)
	/// inherit from this class, so they can be represented as JSON.
	/// </summary>
	[Serializable]
	public abstract class Serializable
	{
		#region Instance

		private string _Serialized;

		/// <summary>
		/// Gets or sets a condition indicating whether the current object has been modified since serialization.
		/// </summary>
		protected internal bool IsDirty { get; set; }

		/// <summary>
		/// Gets or sets a condition indicating whether the object has previously been serialized.
		/// </summary>
		internal bool IsSerialized { get; set; }

		/// <summary>
		/// Gets or sets the current serialized version of this object if <see cref="Serializable.IsSerialized"/>
		/// is set to true.
		/// </summary>
		internal string Serialized
		{
			// Serialized content is meaningful only while IsSerialized is true and IsDirty is
			// false.
			get { return _Serialized; }
			set
			{
				// Storing a serialized form marks the object as serialized and no longer modified.
				_Serialized = value;
				this.IsSerialized = true;
				this.IsDirty = false;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Initializes a new instance that is neither serialized nor dirty.
		/// </summary>
		protected Serializable()
		{
			// New objects start neither serialized nor dirty until a setter or serialization
			// changes that.
			IsSerialized = false;
			IsDirty = false;
		}

		#endregion
	}
}
