// Stand-in for the engine's ExecuteInEditMode: marks a script that also runs in the editor; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
