namespace BRIRENIX
{
    /// <summary>
    /// Production chart series. The names are also the chart's category names and the values of
    /// the electricity JSON files, so they must not be renamed.
    /// </summary>
    public enum ProductionType
    {
        Gas,
        Storage,
        TotalUsage,
        Water,
        PV,
        WindOffshore,
        WindOnShore,
        TotalProduction,
        SupplyShortage
    }
}
