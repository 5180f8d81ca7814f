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
		/// The finalizer undoes RegisterEvents.
		/// </summary>
		~T2000_BaseTileInstance ()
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
