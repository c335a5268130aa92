// Stands in for InControl's BindingListenOptions (kept in src/ beside BindingSourceRejectionType, which its callback takes): what listening for a new binding accepts.
using System;

namespace InControl
{
	public class BindingListenOptions
	{
		public bool IncludeControllers = true;
		public bool IncludeNonStandardControls = true;
		public bool IncludeMouseButtons;
		public bool IncludeKeys = true;
		public bool IncludeModifiersAsFirstClassKeys;

		/// <summary>
		/// At most this many bindings on an action (0: no limit); the oldest go first.
		/// </summary>
		public uint MaxAllowedBindings;

		/// <summary>
		/// At most this many bindings of one kind (keys, controller) on an action (0: no limit).
		/// </summary>
		public uint MaxAllowedBindingsPerType;

		public bool AllowDuplicateBindingsPerSet;

		/// <summary>
		/// A new binding is taken off the set's other actions first.
		/// </summary>
		public bool UnsetDuplicateBindingsOnSet;

		/// <summary>
		/// Asked before a found binding is taken; false drops it.
		/// </summary>
		public Func<PlayerAction, BindingSource, bool> OnBindingFound;

		public Action<PlayerAction, BindingSource> OnBindingAdded;

		public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
	}
}
