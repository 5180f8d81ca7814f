/*
 * Accomplishes a mission when OnSMGWConfigurated fires during stage StageNumber or an earlier one;
 * later stages ignore the event.
 */
using UnityEngine;

namespace BRIRENIX
{
	public class MI1051_OnConfiguratedMissionAccomplisher : MonoBehaviour
	{
		public int StageNumber = 1;
		public MI1030_Mission onConfigurated;
		
		protected void OnEnable()
		{
			E1010_Events.OnSMGWConfigurated.Register(OnSMGWConfigurated);
		}

		protected void OnDisable()
		{
			E1010_Events.OnSMGWConfigurated.Unregister(OnSMGWConfigurated);
		}
 
		private void OnSMGWConfigurated()
		{
			if (ST4100_StageManager.GetCurrentStage().stageNumber <= StageNumber)
			{
				E1010_Events.OnMissionAccomplished.Invoke(onConfigurated);
			}
		}
	}
}
