namespace BRIRENIX
{
    /// <summary>
    /// Kind of network a connection definition stands for. None is returned for pairs without a
    /// definition; the others are chosen per definition in the inspector.
    /// </summary>
    public enum ConnectionType
    {
        None,
        LMN,
        HAN,
        WAN
    }
}
