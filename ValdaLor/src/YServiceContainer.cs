using System;
using System.Collections.Generic;

namespace ValdaLor
{
	/// <summary>
	/// This is the service container for all the services appropriate for a game.
	/// </summary>
	public class YServiceContainer : IServiceProvider, IDisposable
	{
		public YServiceContainer() {}
		Dictionary<Type, object> services = new Dictionary<Type, object>();
		
		/// <summary>
		/// Adds a service provider for the given service type.
		/// </summary>
		/// <param name="Service">Implicitly type of the service to be added.</param>
		/// <param name="Provider">The service provider to be added.</param>
		public void AddService(Type Service, object Provider)
		{
			if (services.ContainsKey(Service))
				throw new Exception("The service container already has a" +
						"service provider of type" + Service.Name);
			services.Add(Service, Provider);
		}
		
		/// <summary>
		/// Override from IServiceProvider
		/// </summary>
		/// <param name="Service">Implicitly type of the service to be added.</param>
		/// <returns>The service corresponding to the Service type.</returns>
		public object GetService(Type Service)
		{
			foreach (Type t in services.Keys)
				if (t == Service)
					return services[t];
			return null;
		}
		
		/// <summary>
		/// Common interface.
		/// </summary>
		/// <typeparam name="T">Implicitly type of the service to be added.</typeparam>
		/// <returns>The service corresponding tothe type T.</returns>
		public T GetService<T>()
		{
			object service = GetService(typeof(T));
			if (service != null)
				return (T)service;
			else return default(T);
		}
		
		/// <summary>
		/// Removes the service corresponding to the service type.
		/// </summary>
		/// <param name="Service">Implicitly type of the service to be added.</param>
		public void RemoveService(Type Service)
		{
			if (services.ContainsKey(Service))
				services.Remove(Service);
		}
		
		/// <summary>
		/// Determines wheter the a service of type Service exists.
		/// </summary>
		/// <param name="Service">Implicitly type of the service to be added.</param>
		/// <returns></returns>
		public bool ContainsService(Type Service)
		{
			return services.ContainsKey(Service);
		}
		
		/// <summary>
		/// Gets all the service in the service container.
		/// </summary>
		/// <returns>List with all services.</returns>
		public Dictionary<Type, object> GetServices()
		{
			return services;
		}
		
		#region IDisposable Members
		/// <summary>
		/// Dispose method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Dispose implementation of this component.
		/// </summary>
		/// <param name="disposing">Whether disposing or not.</param>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				lock(this)
				{
				}
			}
		}
		#endregion
	}
}
