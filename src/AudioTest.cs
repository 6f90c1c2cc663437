/*
 * Exposes four public event-name strings that the Inspector can edit; the class defines no
 * methods.
 */
using UnityEngine;


namespace CommandoX
{
    public class AudioTest : MonoBehaviour
    {
        public string eventName1 = "Event_Name1";
        public string eventName2 = "Event_Name2";
        public string eventName3 = "Event_Name3";
        public string eventName4 = "Event_Name4";


    }
}
