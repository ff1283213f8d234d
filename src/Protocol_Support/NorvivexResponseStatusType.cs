using Newtonsoft.Json;

namespace GalraRel.Protocol_Support
{
    /// <summary>
    /// The status character of a reply, U+E000 to U+E006, read as its code point.
    /// </summary>
    [JsonConverter(typeof(NorvivexResponseStatusTypeJsonConverter))]
    public enum NorvivexResponseStatusType
    {
        Unknown = 0,
        OK = 0xE000,
        ID_ERROR = 0xE001,
        COMMAND_ERROR = 0xE002,
        VALUE_ERROR = 0xE003,
        ACTION_ERROR = 0xE004,
        UNKNOWN_ERROR = 0xE005,
        PERMISSION_ERROR = 0xE006
    }
}
