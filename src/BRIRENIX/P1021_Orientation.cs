namespace BRIRENIX
{
    /// <summary>
    /// Side of its anchor a text box opens to; None means not set.
    /// </summary>
    public enum P1021_Orientation
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
