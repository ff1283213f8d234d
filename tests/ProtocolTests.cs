/*
 * These tests check the protocol helpers with no connection. Command ids are found by exact text.
 * DataParser treats a fixed set of status characters as named errors. Response deserializes JSON
 * into an action, a status and a device model.
 */
using System.Collections.Generic;
using GalraRel.EventArguments;
using GalraRel.Protocol_Support;
using Newtonsoft.Json;
using Xunit;

namespace GalraRel.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void CommandIdLookupIsExact()
        {
            Assert.Same(CommandId.Camera_ZoomOut, CommandId.FindCommandId("0A"));
            Assert.Same(CommandId.Network_Mac, CommandId.FindCommandId("80"));
            // The lookup is case-sensitive: "0A" matches but "0a" does not.
            Assert.Same(CommandId.Invalid, CommandId.FindCommandId("0a"));
            // Nothing is padded or parsed as a number, so a single "A", non-hex text and an empty
            // string all give Invalid.
            Assert.Same(CommandId.Invalid, CommandId.FindCommandId("A"));
            Assert.Same(CommandId.Invalid, CommandId.FindCommandId("ZZ"));
            Assert.Same(CommandId.Invalid, CommandId.FindCommandId(""));
        }

        /// <summary>
        /// The value is wrapped as an audio response, beside a fixed first entry, so each test sees
        /// how the parser treats that one value.
        /// </summary>
        private static DataParser Parse(string value)
        {
            return new DataParser(new Dictionary<NorvivexDataType, CommandIdResponse>
            {
                { NorvivexDataType.audio, new CommandIdResponse { { "3", "40" }, { "2", value } } }
            });
        }

        [Fact]
        public void DataParserReadsErrorCharacters()
        {
            // A parser with no data reports UNDEFINED_ERROR.
            Assert.Equal("UNDEFINED_ERROR", new DataParser().GetErrorDescription());

            Assert.False(Parse("1").IsError);
            Assert.Equal("OK", Parse("1").GetErrorDescription());
            Assert.False(Parse("Room 12").IsError);
            Assert.False(Parse("\uE000").IsError);

            Assert.True(Parse("\uE001").IsError);
            Assert.Equal("ID_ERROR", Parse("\uE001").GetErrorDescription());
            Assert.Equal("VALUE_ERROR", Parse("\uE003").GetErrorDescription());
            Assert.Equal("PERMISSION_ERROR", Parse("\uE006").GetErrorDescription());
            Assert.False(Parse("\uE007").IsError);
        }

        /// <summary>
        /// The JSON is a retrieved response whose system D6 entry holds the model, with the given
        /// status character.
        /// </summary>
        private static Response Read(string model, string status)
        {
            return JsonConvert.DeserializeObject<Response>(
                "{\"action\":\"retrieved\",\"id\":\"\",\"data\":{\"system\":{\"D6\":\"" + model + "\"}},\"status\":\"" + status + "\"}");
        }

        [Fact]
        public void ResponseReadsStatusAndModel()
        {
            Response response = Read("vb1", "\uE000");
            Assert.Equal(NorvivexResponseActionType.retrieved, response.Action);
            Assert.Equal(NorvivexResponseStatusType.OK, response.Status);
            Assert.Equal(DeviceModel.VB1, response.MyModel());

            Assert.Equal(NorvivexResponseStatusType.VALUE_ERROR, Read("vbs", "\uE003").Status);
            Assert.Equal(DeviceModel.VBS, Read("vbs", "\uE000").MyModel());
            // Model names match case-sensitively, so "VB1" gives Unknown.
            Assert.Equal(DeviceModel.Unknown, Read("VB1", "\uE000").MyModel());
            // A status that is not one of the known characters, such as "ok", gives Unknown, and a
            // Response with no data gives model Unknown.
            Assert.Equal(NorvivexResponseStatusType.Unknown, Read("vb1", "ok").Status);
            Assert.Equal(DeviceModel.Unknown, new Response().MyModel());
        }
    }
}
