using UnityEngine;

namespace BRIRENIX
{
	public class T2000_BaseTileInstance
	{
		public Vector3Int LocalPlace { get; set; }
		public Vector3 WorldLocation { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// RegisterEvents is virtual and runs here, before any derived constructor body, so
		/// overrides must not rely on derived fields.
		/// </summary>
		public T2000_BaseTileInstance()
		{
			RegisterEvents();
		}
		/// <summary>
		/// The finalizer undoes RegisterEvents. It cannot run while a game event still holds the
		/// instance, so the index calls Release when it drops the instance.
		/// </summary>
		~T2000_BaseTileInstance ()
		{
			UnregisterEvents();
		}
		public void Release()
		{
			UnregisterEvents();
		}

		protected virtual void RegisterEvents()
        {
		}
		protected virtual void UnregisterEvents()
        {
		}
	}
}
