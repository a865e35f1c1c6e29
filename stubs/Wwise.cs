// Stand-in for the Wwise Unity integration (AK.Wwise): no sound engine runs; each post and RTPC value is printed.
using UnityEngine;

namespace AK.Wwise
{
    [System.Serializable]
    public class Event
    {
        static uint nextId = 1;
        public string name;
        public Event(string name) { this.name = name; }
        /// <summary>Prints that the event was posted on the object and returns a playing id.</summary>
        public uint Post(GameObject gameObject)
        {
            Debug.Log($"[Wwise] Post {name} on {gameObject.name}");
            return nextId++;
        }
    }

    [System.Serializable]
    public class RTPC
    {
        public string name;
        public float value;
        public RTPC(string name) { this.name = name; }
        public void SetGlobalValue(float value)
        {
            this.value = value;
            Debug.Log($"[Wwise] RTPC {name} = {value}");
        }
    }
}
