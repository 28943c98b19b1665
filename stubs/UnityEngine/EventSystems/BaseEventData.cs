// Stand-in for the Unity engine (UnityEngine.EventSystems): the data of an event system event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }

        public bool used { get; private set; }

        public void Use() => used = true;
    }
}
