// Stand-in for UnityEngine's script attributes (the engine can't be had here): markers only; the stand-in serializer reads SerializeField.
using System;

namespace UnityEngine
{
	/// <summary>A public field that the inspector does not show (it is still serialized).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	/// <summary>A private field that is serialized like a public one.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>A script that also runs in the editor; nothing changes here.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
