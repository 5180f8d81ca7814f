namespace BRIRENIX
{
    /// <summary>
    /// How often a connection's start object sends a package; C3010 dispatches on the matching
    /// game-time tick.
    /// </summary>
    public enum DispatchRate
    {
        QuarterHourly,
        Hourly,
        Daily,
        Monthly,
        Yearly
    }
}
