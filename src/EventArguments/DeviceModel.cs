namespace GalraRel.EventArguments
{
    /// <summary>
    /// The model the video bar reports; ModelEventArgs carries it as a ushort.
    /// </summary>
    public enum DeviceModel
    {
        Unknown = 0,
        VB1 = 1,
        VBS = 2
    }
}
