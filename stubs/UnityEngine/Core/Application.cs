// Stand-in for the Unity engine (UnityEngine): quitting and the page address; the host reads Engine.Quit.
namespace UnityEngine
{
    public static class Application
    {
        public static string absoluteURL => Engine.AbsoluteURL;

        // Sends OnApplicationQuit to the live objects, then sets Engine.Quit.
        public static void Quit()
        {
            foreach (Component c in Engine.SceneComponents(false, true))
            {
                Engine.Send(c, "OnApplicationQuit", null, false);
            }
            Engine.Quit = true;
        }
    }
}
