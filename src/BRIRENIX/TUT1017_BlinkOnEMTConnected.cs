/*
 * Tutorial blink step that shows only once enough correct and ready connections to EMT tiles exist
 * and the object at its start cell is active. It is re-checked each time a connection is created.
 */
using UnityEngine;

namespace BRIRENIX
{
	public class TUT1017_BlinkOnEMTConnected : TUT1010_ShowBlinking
	{
		public int neededConnections;
		
		/// <summary>
		/// Registration is tied to enable and disable, so a disabled component does not react to
		/// connection events.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			E1010_Events.OnConnectionCreated.Register(ShowTutorial);
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			E1010_Events.OnConnectionCreated.Unregister(ShowTutorial);
		}

		/// <summary>
		/// Adapts the event's connection parameter to the parameterless check; the connection
		/// itself is not inspected.
		/// </summary>
		protected void ShowTutorial(C2010_Connection _connection)
		{
			ShowTutorial();
		}

		/// <summary>
		/// All three guards must pass. With neededConnections set to 2, one ready EMT connection
		/// returns early, and a second one lets it through if the start object is active.
		/// </summary>
		protected override void ShowTutorial()
		{
			if (isShown)
			{
				return;
			}
			
			if (C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfType(typeof(T1023_EMTTile)) < neededConnections)
			{
				return;
			}

			if(!M1010_ObjectTileInstances.instance.GetObjectInstance(ObjectStartPosition).IsActive)
			{
				return;
			}
			
			base.ShowTutorial();
		}

		protected override void CheckConnection(C2010_Connection _connection)
		{
			base.CheckConnection(_connection);

			if (_connection.IsConnectionOfTiles(GetStartObjectGuid(), GetTargetObjectGuid()))
			{
				M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(ObjectTargetPosition);
			}
		}

		protected override void TaskComplete()
		{
			base.TaskComplete();
		}

	}
}
