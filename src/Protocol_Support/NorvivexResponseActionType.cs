namespace GalraRel.Protocol_Support
{
    /// <summary>
    /// The answer to each request action. A change pushed to a subscriber comes as updated.
    /// </summary>
    public enum NorvivexResponseActionType
    {
        subscribed,
        performed,
        retrieved,
        updated,
        deleted
    }
}
