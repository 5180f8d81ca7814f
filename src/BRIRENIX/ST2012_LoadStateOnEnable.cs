/*
 * Arms loading on every enable, so each stage-loaded event copies the stored connection tiles.
 */
namespace BRIRENIX
{
    public class ST2012_LoadStateOnEnable : ST2010_StateLoader
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            loadState = true;
        }
    }
}
