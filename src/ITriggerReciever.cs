using UnityEngine;

namespace CommandoX
{
    /// <summary>
    /// Told by a MissionTrigger when a collider enters or leaves it; trigger is the trigger's own
    /// GameObject.
    /// </summary>
    public interface ITriggerReciever
    {
        void TriggerReceiverOnEnter(Collider other, GameObject trigger);
        void TriggerReceiverOnExit(Collider other, GameObject trigger);
    }
}
