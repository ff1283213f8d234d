/*
 * A plain string-to-string dictionary, used as the id-to-value map under each data type.
 */
using System.Collections.Generic;

namespace GalraRel.Protocol_Support
{
    public class CommandIdResponse : Dictionary<string, string>
    {
        public CommandIdResponse()
        {
        }
    }
}
