namespace UI
{
    /// <summary>
    /// The page of the garage screen that is shown.
    /// </summary>
    public enum EGarageScreenState
    {
        eMAIN,
        eGARAGE,
        eARSENAL
    }
}
