/*
 * A string-to-string dictionary type with no members of its own.
 */
using System.Collections.Generic;

namespace GalraRel.Protocol_Support
{
	public class CommandIdRequest : Dictionary<string, string>
	{
		public CommandIdRequest() { }
	}

}
