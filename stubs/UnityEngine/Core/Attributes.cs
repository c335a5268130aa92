// Stands in for the engine (UnityEngine): script attributes; RequireComponent is honoured by AddComponent, the rest only mark.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type _requiredComponent)
		{
			m_Type0 = _requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string _menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException()
		{
		}

		public MissingReferenceException(string _message) : base(_message)
		{
		}
	}
}

namespace UnityEngine.Scripting
{
	public class PreserveAttribute : Attribute
	{
	}
}
