// Stand-in for the Unity engine (UnityEngine.Networking): what SendWebRequest returns; a coroutine yielding it
// waits until the request is done.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        internal void Finish()
        {
            isDone = true;
        }
    }
}
