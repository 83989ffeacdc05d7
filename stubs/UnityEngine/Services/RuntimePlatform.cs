// Stand-in for the engine's RuntimePlatform: the platforms the scripts ask about (the stand-in runs as Android).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }
}
