// Stand-in for the Unity engine: SerializeField (Instantiate and the prefab reader honour it).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
