namespace Syvadex.PopUps
{
    /// <summary>
    /// Pop-up manager for Doozy pop-ups: showing opens the named UIPopup (and starts its auto
    /// hide), hiding closes it and raises the pop-up's onHidePopUp.
    /// </summary>
    public abstract class ASyvadexDoozyPopUpManager<T> : ASyvadexPopUpManager<T> where T : ASyvadexDoozyPopUp
    {
        protected override void InitPopUp(T _popUp)
        {
            if (_popUp.Open()) base.InitPopUp(_popUp);
        }

        protected override void HidePopUp(T _popUp)
        {
            base.HidePopUp(_popUp);
            _popUp?.Close();
        }
    }
}
