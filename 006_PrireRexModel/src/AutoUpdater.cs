/*
 * Carries update details (a URL, version text, timestamp and description) as four get/set
 * properties over private fields, with no checks or conversion.
 */
using System;

namespace PrireRex.Model
{
	public class AutoUpdater
	{
		private string _updateUrl;
		private string _mainVersion;
		/// <summary>
		/// Holds DateTime.MinValue until set, since no constructor assigns it.
		/// </summary>
		private System.DateTime _lastUpdateTime;


		public string UpdateUrl
		{
			get { return this._updateUrl; }
			set { this._updateUrl = value; }
		}

		public string MainVersion
		{
			get { return this._mainVersion; }
			set { this._mainVersion = value; }
		}

		public System.DateTime LastUpdateTime
		{
			get { return this._lastUpdateTime; }
			set { this._lastUpdateTime = value; }
		}

		private string _updateDescription;

		public string UpdateDescription
		{
			get { return _updateDescription; }
			set { _updateDescription = value; }
		}
		 
	}
}
