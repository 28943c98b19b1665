// Stand-in for the Unity engine (UnityEngine.Android): Android permissions; the scripts only import the namespace.
namespace UnityEngine.Android
{
    public struct Permission
    {
    }
}
