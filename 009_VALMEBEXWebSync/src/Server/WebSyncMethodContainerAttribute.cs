using System;

namespace VALMEBEX.WebSync.Server {
    /// <summary>
    /// This attribute is used to designate an assembly containing
    /// C# code designed for WebSync to find and use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class WebSyncMethodContainerAttribute : Attribute {
        #region Public Fields

        /// <summary>
        /// This field stores the type the attribute applies to.
        /// </summary>
        public readonly Type Type;

        #endregion // Public Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WebSyncMethodContainerAttribute"/> class.
        /// </summary>
        /// <param name="type">The containing type.</param>
        public WebSyncMethodContainerAttribute(Type type) {
            // Stored as given with no check. AllowMultiple lets one assembly carry several of
            // these attributes, one per type.
            Type = type;
        }

        #endregion // Public Constructors
    }
}
