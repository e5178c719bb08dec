using System;
using System.Reflection;
using VALMEBEX.WebSync.Core;
using log4net;

namespace VALMEBEX.WebSync.Server
{
	/// <summary>
	/// An abstract base for managers.
	/// </summary>
	public abstract class Manager
	{
		/// <summary>
		/// Cached after the first check; later defaultToTrue values have no effect.
		/// </summary>
		private static bool? _RequestHandlerExists = null;

		/// <summary>
		/// Returns whether a given assembly probably contains WebSync methods.
		/// </summary>
		/// <param name="assembly">The assembly to test.</param>
		internal static bool MightContainWebSyncMethods(Assembly assembly)
		{
			try
			{
				// Assemblies whose full name starts with one of these prefixes are never scanned.
				string[] names = { "VALMEBEX.WebSync.Server", "VALMEBEX.WebSync.Core", "VALMEBEX.WebSync.Core.Json", "VALMEBEX.WebSync.Extensions.ExtensionAttribute", "log4net", "Dean.Edwards" };
				foreach (string name in names)
				{
					if (assembly.FullName.StartsWith(name))
					{
						return false;
					}
				}

				AssemblyProductAttribute productAttribute = null;
				try
				{
					object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
					// With no product attribute the assembly is scanned.
					if (attributes.Length == 0)
					{
						return true;
					}
					else
					{
						productAttribute = (AssemblyProductAttribute)attributes[0];
					}
				}
				catch (Exception e)
				{
					// When attributes cannot be read, the assembly is scanned anyway rather than
					// skipped.
					Log.Info(string.Format("Could not load attributes from assembly {0}.", assembly.FullName), e);
					return true;
				}

				// Assemblies whose product name starts with "Microsoft" or "Windows" are skipped.
				if (productAttribute.Product.StartsWith("Microsoft") || productAttribute.Product.StartsWith("Windows"))
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception)
			{
				// Any other failure also leads to a scan, so handlers are not missed.
				return true;
			}
		}

		internal delegate void CacheMethodsCallback(MethodInfo methodInfo);
		/// <summary>
		/// Caches all eligible methods in loaded assemblies.
		/// </summary>
		/// <param name="callback">The callback to invoke for each eligible method.</param>
		internal static void CacheMethods(CacheMethodsCallback callback)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

			// On: only types listed by WebSyncMethodContainer attributes. Auto: all types, but
			// skipping framework assemblies. Otherwise: every assembly.
			Configuration.TargetedScan targetedScan = Config.Current.Server.GetTargetedScan();

			foreach (Assembly assembly in assemblies)
			{
				Type[] types = null;
				if (targetedScan == Configuration.TargetedScan.On)
				{
					try
					{
						object[] attributes = assembly.GetCustomAttributes(typeof(WebSyncMethodContainerAttribute), false);
						if (attributes != null && attributes.Length > 0)
						{
							types = new Type[attributes.Length];
							for (int i = 0; i < attributes.Length; i++)
							{
								types[i] = ((WebSyncMethodContainerAttribute)attributes[i]).Type;
							}
						}
					}
					catch (Exception e)
					{
						Log.Info(string.Format("Could not load any types from assembly {0}.", assembly.FullName), e);
					}
				}
				else
				{
					if (targetedScan == Configuration.TargetedScan.Auto)
					{
						if (!MightContainWebSyncMethods(assembly))
						{
							continue;
						}
					}

					try
					{
						// In targeted mode an assembly with no container attributes leaves types
						// null and is skipped.
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						foreach (Exception ex in e.LoaderExceptions)
						{
							Log.Info(string.Format("Could not load type from assembly {0}.", assembly.FullName), ex);
						}
						// Types that loaded are kept; entries that failed are null and are skipped
						// below.
						types = e.Types;
					}
					catch (Exception e)
					{
						Log.Info(string.Format("Could not load any types from assembly {0}.", assembly.FullName), e);
					}
				}

				if (types != null)
				{
					foreach (Type type in types)
					{	
						if (type != null)
						{
							MethodInfo[] methods = null;
							try
							{
								// Takes public and non-public, instance and static methods,
								// including inherited static ones.
								methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
								foreach (MethodInfo methodInfo in methods)
								{
									callback(methodInfo);
								}
							}
							catch (SignatureException)
							{
								// A bad handler signature stops the whole scan instead of only
								// being logged.
								throw;
							}
							catch (Exception e)
							{
								Log.Info(string.Format("Failed to get method info for the type {0}.", type.Name), e);
							}
						}
					}
				}
			}
		}

		internal delegate void RegisterMethodCallback<T>(T attribute, MethodInfo methodInfo);
		/// <summary>
		/// Registers the method specified by the provided MethodInfo instance, if it has the proper method signature and the right custom attribute.
		/// </summary>
		/// <typeparam name="TAttribute">The type of custom attribute that should decorate a valid method.</typeparam>
		/// <typeparam name="TArgs">The type of arguments passed to a valid method.</typeparam>
		/// <param name="methodInfo">A MethodInfo instance representing the method to inspect.</param>
		/// <param name="methodTypeDisplay">The display name of the type of method to register.</param>
		/// <param name="callback">The callback to execute after determining an appropriately valid method.</param>
		internal static bool RegisterMethod<TAttribute, TArgs>(MethodInfo methodInfo, string methodTypeDisplay, RegisterMethodCallback<TAttribute> callback)
		{
			TAttribute[] customAttributes = null;
			try
			{
				// Inherited attributes are not counted here, while UnregisterMethod counts them.
				customAttributes = methodInfo.GetCustomAttributes(typeof(TAttribute), false) as TAttribute[];
			}
			catch (Exception e)
			{
				Log.Info(string.Format("Failed to get custom attributes while registering the method {0}.", methodInfo.Name), e);
			}

			if (customAttributes != null && customAttributes.Length > 0)
			{
				ParameterInfo[] parameters;
				try
				{
					parameters = methodInfo.GetParameters();
				}
				catch (Exception e)
				{
					Log.Info(string.Format("Failed to get parameter info for the method {0}.", methodInfo.Name), e);
					return false;
				}
				// Handlers must be public static and take (object, TArgs) exactly.
				if (parameters.Length != 2 || parameters[0].ParameterType != typeof(object) || parameters[1].ParameterType != typeof(TArgs) || !methodInfo.IsStatic || !methodInfo.IsPublic)
				{
					string message = string.Format("{0} methods must be `public static` and take two parameters: `object` and `{3}`. {1} in {2} does not match this signature.", methodTypeDisplay, methodInfo.Name, methodInfo.DeclaringType.FullName, typeof(TArgs).Name);
					Log.Error(message);
					throw new SignatureException(message);
				}
				else
				{
					// The callback runs once per attribute, so a method with several attributes is
					// registered several times.
					for (int i = 0; i < customAttributes.Length; i++)
					{
						callback(customAttributes[i], methodInfo);
					}
					return true;
				}
			}

			return false;
		}

		internal delegate void UnregisterMethodCallback<T>(T attribute, MethodInfo methodInfo, ref int removed);
		/// <summary>
		/// Unregisters the method specified by the provided MethodInfo instance, if it has the proper custom attribute.
		/// </summary>
		/// <typeparam name="TAttribute">The type of custom attribute that should decorate a valid method.</typeparam>
		/// <param name="methodInfo">A MethodInfo instance representing the method to inspect.</param>
		/// <param name="callback">The callback to execute after determining an appropriately valid method.</param>
		internal static bool UnregisterMethod<TAttribute>(MethodInfo methodInfo, UnregisterMethodCallback<TAttribute> callback)
		{
			TAttribute[] customAttributes = null;
			try
			{
				customAttributes = methodInfo.GetCustomAttributes(typeof(TAttribute), true) as TAttribute[];
			}
			catch (Exception e)
			{
				Log.Info(string.Format("Failed to get custom attributes while unregistering the method {0}.", methodInfo.Name), e);
			}

			if (customAttributes != null && customAttributes.Length > 0)
			{
				int totalRemoved = 0;
				foreach (TAttribute customAttribute in customAttributes)
				{
					callback(customAttribute, methodInfo, ref totalRemoved);
				}

				// True only when at least one callback reported a removal.
				return totalRemoved > 0;
			}

			return false;
		}

		/// <summary>
		/// Returns true if the current application is running in a hosted environment, false if not, or the defaultToTrue value if the environment could not be determined.
		/// </summary>
		public static bool RequestHandlerExists(bool defaultToTrue = false)
		{
			if (!_RequestHandlerExists.HasValue)
			{
				string handlerVirtualPath;
				// True when either request handler type has an HTTP handler path in config.
				_RequestHandlerExists = Config.TryGetHttpHandlerPath("VALMEBEX.WebSync.Server.RequestHandler", defaultToTrue, out handlerVirtualPath) || Config.TryGetHttpHandlerPath("VALMEBEX.WebSync.Server.SessionRequestHandler", defaultToTrue, out handlerVirtualPath);
			}

			return _RequestHandlerExists.Value;
		}

		#region Private Finals

		/// <summary>
		/// An instance of log4net's ILog.
		/// </summary>
		protected static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Manager));

		#endregion
	}
}
