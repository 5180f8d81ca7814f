namespace BRIRENIX
{
    /// <summary>
    /// Marks object tiles the stage 6 EMT must reach; None for every other tile.
    /// </summary>
    public enum EndpointType
    {
        None,
        Producer,
        Consumer
    }
}
