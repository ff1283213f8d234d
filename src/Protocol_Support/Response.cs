/*
 * Holds a device response read from JSON through Newtonsoft attributes, with its data grouped by
 * data type and then by command id. MyModel reads the system group's model string and maps it to a
 * device model.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraRel.Protocol_Support
{
 public class Response
  {
    [JsonProperty("action")]
    public NorvivexResponseActionType Action { get; set; }
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("data")]
    public Dictionary<NorvivexDataType, CommandIdResponse> Data { get; set; }
    [JsonProperty("status")]
    public NorvivexResponseStatusType Status { get; set; }
    [JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
    public NorvivexResponseStatusType Password { get; set; }


   
    public Response()
    {
      // Starts Data empty, so lookups such as those in MyModel work on a new instance without a
      // null check.
      this.Data = new Dictionary<NorvivexDataType,CommandIdResponse>();
    }

    public GalraRel.EventArguments.DeviceModel  MyModel()
    {
      if (Data.ContainsKey(NorvivexDataType.system) == true)
      {

        if (Data[NorvivexDataType.system].ContainsKey(CommandId.System_Model) == true)
        {
          string resp = Data[NorvivexDataType.system][CommandId.System_Model];

          // Matching is exact and case-sensitive: "vb1" gives VB1 and "vbs" gives VBS, while "VB1"
          // or any other text gives Unknown.
          switch (resp)
          {
            case "vb1":

              return GalraRel.EventArguments.DeviceModel.VB1;

            case "vbs":

              return GalraRel.EventArguments.DeviceModel.VBS;


            default:

              return GalraRel.EventArguments.DeviceModel.Unknown;


          }
        }
        // Reached when there is a system group but no model entry, which also yields Unknown.
        return GalraRel.EventArguments.DeviceModel.Unknown;
      }
      else
      {
        return GalraRel.EventArguments.DeviceModel.Unknown;
      }
    }
  }
}
