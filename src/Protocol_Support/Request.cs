/*
 * One request as Json.NET writes it: action as its enum name such as "retrieve", id as given, data
 * as an object keyed by data-type name, and password only when it is not null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GalraRel.Protocol_Support
{
    public class Request
    {
        [JsonProperty("action")]
        [JsonConverter(typeof(StringEnumConverter))]
        public NorvivexRequestActionType Action { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("data")]
        public Dictionary<NorvivexDataType, CommandIdRequest> Data { get; set; }
        [JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        public Request()
        {
            // Starts empty so the protocol helpers can add their data type at once.
            this.Data = new Dictionary<NorvivexDataType, CommandIdRequest>();
        }
    }
}
