/*
 * Reads a status enum from a JSON string holding exactly one UTF-16 code unit, using that unit's
 * numeric value as the enum value. Any other input yields Unknown, and writing is not supported.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace GalraRel.Protocol_Support
{
    public class NorvivexResponseStatusTypeJsonConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // Encoding.Unicode is little-endian UTF-16, so for "A" b is {0x41, 0x00}, and the
                // shift below gives 0x0041, which is 65.
                byte[] b = Encoding.Unicode.GetBytes((string)reader.Value);

                if (b != null && b.Length == 2)
                {
                    //shift each one..
                    int StatusValue = b[1] << 8 | b[0];

                    return (NorvivexResponseStatusType)StatusValue;
                }
            }
            catch
            {
            }

            // Reached for strings of any other length, and for null or non-string values, whose
            // cast or encoding throws into the empty catch above.
            return NorvivexResponseStatusType.Unknown;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(NorvivexResponseStatusType)); 
        }

        public override bool CanWrite
        {
            get
            {
                // With CanWrite false, the serializer does not call WriteJson, which throws if it
                // is called directly.
                return false;
            }
        }
    }
}
