// Stands in for the Wwise sound engine's AkSoundEngine: posting a sound event plays nothing.
using UnityEngine;

public static class AkSoundEngine
{
    public static void PostEvent(string eventName, GameObject gameObject)
    {
    }
}
