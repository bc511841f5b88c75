using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace ValdaLor
{
	/// <summary>
	/// A content manager that overrides the standard XNA content manager with preserving, disposing capabilities.
	/// </summary>
	public class YContentManager : ContentManager, IDisposable
	{
		int count = 0;
		// assets can be reused and will not be unloaded between levels?
		public bool preserveAssets = false;
		// list of loaded assets that might be disposable
		public List<IDisposable> disposable = new List<IDisposable>();
		// dictionary of loaded assets that might be reused later in the game
		public Dictionary<string, object> loaded = new Dictionary<string, object>();
		/// <summary>
		/// Constructor with a ValdaLor service provider as passed through a component
		/// </summary>
		/// <param name="serviceProvider"></param>
		public YContentManager(IServiceProvider serviceProvider) : base(serviceProvider) {}
		/// <summary>
		/// Get whether to preserve assets or not.
		/// </summary>
		public bool PreserveAssets
		{
			get
			{
				return preserveAssets;
			}
			set
			{
				preserveAssets = value;
			}
		}
		
		/// <summary>
		/// Load an asset from a theat asset path.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="assetName"></param>
		/// <returns></returns>
		public override T Load<T>(string assetName)
		{
			T result = ReadAsset<T>(assetName, RecordIDisposable);
			if (preserveAssets && !loaded.ContainsKey(assetName))
				loaded.Add(assetName, result);
			return result;
		}
		
		/// <summary>
		/// Utility function used in the Load function.
		/// </summary>
		/// <param name="asset"></param>
		private void RecordIDisposable(IDisposable asset)
		{
			if (preserveAssets)
				disposable.Add(asset);
		}
		
		/// <summary>
		/// Unload all assets currently loaded by this content manager.
		/// </summary>
		public override void Unload()
		{
			count = disposable.Count;
			for (int i = 0; i < count; i++)
			{
				disposable[i].Dispose();
			}
			loaded.Clear();
			disposable.Clear();
		}
		
		/// <summary>
		/// Unloads a specific asset!
		/// </summary>
		/// <param name="assetName"></param>
		public void Unload(string assetName)
		{
			if (loaded.ContainsKey(assetName))
			{
				if (loaded[assetName] is IDisposable && disposable.Contains((IDisposable)loaded[assetName]))
				{
					IDisposable disposableAsset = disposable[disposable.IndexOf((IDisposable)loaded[assetName])];
					disposableAsset.Dispose();
					disposable.Remove(disposableAsset);
				}
				loaded.Remove(assetName);
			}
		}
		
		/// <summary>
		/// Gets the dictionary of all content loaded.
		/// </summary>
		/// <returns></returns>
		public Dictionary<string, object> GetContents()
		{
			return loaded;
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
			if (disposing)
			{
				lock (this)
				{
					Unload();
				}
			}
		}
		
		#endregion
	}
}
