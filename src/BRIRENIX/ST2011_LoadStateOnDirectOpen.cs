using UnityEngine;
namespace BRIRENIX
{
    public class ST2011_LoadStateOnDirectOpen : ST2010_StateLoader
    {
	    public int levelNumber;
	    protected override void OnEnable()
	    {
		    base.OnEnable();
			E1010_Events.OnStageLoadInstantly.Register(LoadStageDirectly);
	    }

	    protected override void OnDisable()
	    {
		    base.OnDisable();
		    E1010_Events.OnStageLoadInstantly.Unregister(LoadStageDirectly);
	    }

	    /// <summary>
	    /// Called when level is directly set, not over a sequence of loading.
	    /// </summary>
	    public void LoadStageDirectly( BRIRENIXStage _stage)
	    {
		    // Arms loading only for the matching level, and also disarms it when another stage is
		    // opened.
		    loadState = levelNumber == _stage.stageNumber;
	    }
    }
}
