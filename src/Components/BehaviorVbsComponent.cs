/*
 * Declares a component that adds nothing to BehaviorAbstractComponent; its constructor only calls
 * the base constructor.
 */
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components;
using CCI.SimplSharp.Library.Components.Registration;
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.Components
{
	public class BehaviorVbsComponent : BehaviorAbstractComponent
	{
		public BehaviorVbsComponent() : base() { }

	}
}
