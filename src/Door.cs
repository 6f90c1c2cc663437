/*
 * Base class that DoorTrigger uses to query, open and close doors.
 */
using UnityEngine;

namespace CommandoX
{
    public abstract class Door : MonoBehaviour
    {
        public abstract bool IsOpen { get; }
        public abstract void Open();
        public abstract void Close();
    }
}
