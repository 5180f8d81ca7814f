namespace BRIRENIX
{
    /// <summary>
    /// What a control box switches: the PV system, the charger, or both.
    /// </summary>
    public enum ControlBoxType
    {
        PV,
        Charger,
        All
    }
}
