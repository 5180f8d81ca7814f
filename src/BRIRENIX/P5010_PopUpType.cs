namespace BRIRENIX
{
    /// <summary>
    /// Look of a tutorial box: which element group and colours it shows.
    /// </summary>
    public enum P5010_PopUpType
    {
        Info,
        Task,
        Description,
        Error
    }
}
