// Stand-in for the Unity engine (UnityEngine): a mesh renderer (a Renderer with nothing more).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
