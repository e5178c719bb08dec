namespace VALMEBEX.WebSync.Core
{
	#region Using

	using System;

	#endregion

	/// <summary>
	/// Represents an object that carries Bayeux extensions (the "ext" field).
	/// </summary>
	[Serializable]
	public abstract class Extensible
	{
		private Extensions _Extensions = new Extensions();

		/// <summary>
		/// Gets or sets the extensions; never null, as setting null gives an empty set.
		/// </summary>
		public Extensions Extensions
		{
			get { return _Extensions; }
			set { _Extensions = value ?? new Extensions(); }
		}

		/// <summary>
		/// Sets the JSON value of the named extension.
		/// </summary>
		/// <param name="name">The extension name.</param>
		/// <param name="valueJson">The extension value, as JSON.</param>
		public void SetExtensionValueJson(string name, string valueJson)
		{
			this.Extensions.SetValueJson(name, valueJson);
		}
	}
}
