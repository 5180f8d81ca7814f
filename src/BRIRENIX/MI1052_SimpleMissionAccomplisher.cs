/*
 * Accomplishes a mission on enable, if enabled for that, or through the public Accomplish. This
 * happens only when the current stage number equals OnlyAccomplishInStage.
 */
using UnityEngine;

namespace BRIRENIX
{
	public class MI1052_SimpleMissionAccomplisher : MonoBehaviour
	{
		public MI1030_Mission toAccomplish;
		public bool accomplishOnEnable = true;
		public int OnlyAccomplishInStage = 0;
		
		private void OnEnable()
		{
			if (accomplishOnEnable)
				Accomplish();
		}
 
		public void Accomplish()
		{
			if (OnlyAccomplishInStage == ST4100_StageManager.GetCurrentStage().stageNumber)
				E1010_Events.OnMissionAccomplished.Invoke(toAccomplish);
		}
	}
}
