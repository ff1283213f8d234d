namespace GalraRel.Protocol_Support
{
    /// <summary>
    /// The groups of the video bar's settings; each name is written as the key of a request's data.
    /// </summary>
    public enum NorvivexDataType
    {
        system,
        behavior,
        usb,
        audio,
        camera,
        autoframing,
        bluetooth,
        network,
        wifi,
        telemetry
    }
}
