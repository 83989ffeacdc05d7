// Stand-in for the engine's SerializeField: marks a non-public field as saved and copied like a public one.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
