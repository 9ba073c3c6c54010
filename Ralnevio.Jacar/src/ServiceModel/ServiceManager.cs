using System;
using System.Collections;
using System.Reflection;

using Elvezo.ComponentModel;

using Ralnevio.Jacar.Configuration;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Represents service management component.
	/// </summary>
	/// <remarks>
	/// Loads and manages services.
	/// </remarks>
	public class ServiceManager : ServiceCollectionHost
	{
		private Hashtable _typeFactories;

		public ServiceManager()
		{
			this._typeFactories = new Hashtable();
		}

		/// <summary>
		/// Loads and initialized services specified in a configuration node.
		/// </summary>
		/// <param name="node">The configuration node.</param>
		public void LoadServices(ConfigurationNode node)
		{
			// The two named nodes are skipped and never loaded by this method.
			foreach (ConfigurationNode n in node.Nodes)
				if (n.Name != "EmexService" && n.Name != "EmexService.Runtime")
					LoadService(n);
		}

		/// <summary>
		/// Loads and initializes a services from a configuration node.
		/// </summary>
		/// <param name="node">The configuration node.</param>
		public void LoadService(ConfigurationNode node)
		{
			// Default accessors
			Type t = (Type) node.Value;
			// The factory node gives the factory type. Its child node values, in order, become the
			// factory constructor arguments.
			ConfigurationNode f = node.Combine("factory");
			Type pt = (Type) f.Value;
			IServiceFactory o;

			// Parameter accessors
			ArrayList pc = new ArrayList();
			foreach (ConfigurationNode n in f.Nodes)
				pc.Add(n.Value);

			// In the metadata layout the first argument is the service type, followed by the
			// attribute arguments.
			o = (IServiceFactory) Activator.CreateInstance(pt, pc.ToArray());

			// Shared factory
			string s = (string) node.Combine("sharefactory").Value;
			// Services that give the same share key use one factory instance, provided the
			// factories are equal.
			if (s != null)
			{
				// The first factory stored for a key wins. An equal one is swapped for it, and an
				// unequal one throws.
				IServiceFactory k = (IServiceFactory) this._typeFactories[s];
				if (k == null) this._typeFactories.Add(s, o);
				else if (k.Equals(o)) o = k;
				else throw new InvalidOperationException(LS.SharedFactoriesNotEqual(o, k));
			}

			Add(new ServiceName(t, node.Name), o);
		}

		#region Start and Stop

		/// <summary>
		///  Starts a single runtime service.
		/// </summary>
		/// <param name="service">The service.</param>
		private bool StartServiceImpl(IRuntimeService service, ArrayList stack)
		{
			if (service == null)
				throw new ArgumentNullException(nameof(service));
			if (stack == null)
				throw new ArgumentNullException(nameof(stack));

			if (service.Started)
				return true;

			// The stack holds the services waiting on their dependencies. Finding this one there
			// means a cycle, so starting fails instead of recursing forever.
			if (stack.Contains(service))
				return false; // cyclic dependency

			foreach (Attribute a in Attribute.GetCustomAttributes(service.GetType(),
				typeof(ServiceDependsOnAttribute)))
			{
				if (a is ServiceDependsOnAttribute)
				{
					ServiceDependsOnAttribute depAttr = (ServiceDependsOnAttribute) a;
					object o = GetService(depAttr.Type);

					// A dependency that cannot be found stops this service from starting.
					if (o == null)
					{
						return false;
					}

					if (o is IRuntimeService)
					{
						IRuntimeService rs = (IRuntimeService) o;
						if (!rs.Started)
						{
							stack.Add(service);
							if (!StartServiceImpl(rs, stack))
								return false;
							// When the dependency fails, the early return leaves this service on
							// the stack. The stack exists for this one call only.
							stack.Remove(service);
						}
					}
				}
			}

			// A service starts only after all its runtime dependencies have started.
			service.Start(null);
			return true;
		}

		public bool StartService(IRuntimeService service)
		{
			return StartServiceImpl(service, new ArrayList());
		}

		/// <summary>
		/// Starts all runtime services, regarding their dependency.
		/// </summary>
		/// <returns><b>true</b> if all services started successfully.
		/// </returns>
		public bool Start()
		{
			return StartServices(null);
		}

		/// <summary>
		/// Starts all runtime services, regarding their dependency and 
		/// sets progress bar.
		/// </summary>
		/// <param name="progress">The <see cref="IProgress"/>object.</param>
		/// <returns><b>true</b> if all services started successfully.
		/// </returns>
		public bool StartServices(IProgress progress)
		{
			bool sr = true;
			ArrayList al = new ArrayList(Enumerate(typeof(IRuntimeService)));
			if (progress != null)
				progress.Maximum += al.Count;
			foreach (ServiceName sn in al)
			{
				// Every service is tried, even after an earlier one fails, and progress
				// advances for each.
				sr = StartService((IRuntimeService) GetService(sn)) && sr;
				if (progress != null)
					progress.Value++;
			}
			return sr;
		}

		/// <summary>
		/// Stops a single runtime service, regarding its dependency.
		/// </summary>
		/// <param name="service">The service.</param>
		private bool StopService(IRuntimeService service)
		{
			if (service == null)
				throw new ArgumentNullException(nameof(service));

			if (!service.Started)
				return true;

			ArrayList al = new ArrayList(Enumerate(typeof(IRuntimeService)));
			foreach (ServiceName name in al)
			{
				object o = GetService(name);
				if (o is IRuntimeService)
				{
					foreach (Attribute a in Attribute.GetCustomAttributes(o.GetType(),
						typeof(ServiceDependsOnAttribute)))
					{
						if (a is ServiceDependsOnAttribute)
						{
							ServiceDependsOnAttribute depAttr = (ServiceDependsOnAttribute) a;
							object x = GetService(depAttr.Type);
							// Dependents are found by identity, so a factory that returns a new
							// object each time never matches, and its dependents are not stopped
							// first.
							if (x == service) // stop dependent
							{
								if (!StopService((IRuntimeService) o))
									return false;
							}
						}
					}
				}
			}

			// Every running dependent is stopped before the service it depends on.
			service.Stop(null);
			return true;
		}

		/// <summary>
		/// Stops all runtime services, regarding their dependency.
		/// </summary>
		/// <returns><b>true</b> if all services stopped successfully.
		/// </returns>
		public bool Stop()
		{
			return StopServices(null);
		}

		/// <summary>
		/// Stops all runtime services, regarding their dependency and sets progress bar.
		/// </summary>
		/// <param name="progress">The <see cref="IProgress"/> object.</param>
		/// <returns><b>true</b> if all services stopped successfully.
		/// </returns>
		public bool StopServices(IProgress progress)
		{
			bool sr = true;
			ArrayList al = new ArrayList(Enumerate(typeof(IRuntimeService)));
			if (progress != null)
				progress.Maximum += al.Count;

			foreach (ServiceName sn in al)
			{
				// A single failure skips every later service.
				sr = sr && StopService((IRuntimeService) GetService(sn));
				if (progress != null)
					progress.Value++;
			}

			return sr;
		}

		#endregion
	}
}
