namespace BRIRENIX
{
    /// <summary>
    /// The app window a reminder points at: gateway admin, EMT or end-user (LV) app.
    /// </summary>
    public enum AppWindow
    {
        None,
        GWA,
        EMT,
        LV
    }
}
