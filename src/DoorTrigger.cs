/*
 * Opens its doors after the player has stood in its box trigger for a set time. While the player
 * stays, a countdown runs and DoorsManager receives the remaining fraction to drive a HUD fill.
 * When the countdown drops below zero the doors open. On leaving, the HUD is hidden and the timer
 * sound stops. The doors are then closed and the timer reset, or only an unfinished timer is
 * reset.
 */
using UnityEngine;

namespace CommandoX
{
    [RequireComponent(typeof(BoxCollider))]
    [AddComponentMenu("CommandoX/General/Door/Door Trigger")]
    public class DoorTrigger : MonoBehaviour
    {
        [SerializeField]
        private Door[] _doors;
        [SerializeField]
        private float _doorOpenTime = 3;
        [SerializeField]
        private bool _autoCloseOnTriggerExit = true;

        private bool _doorTriggerEnter;
        private float _doorOpenTimer;

        /// <summary>
        /// Reports only the first door's state, so it needs at least one door.
        /// </summary>
        public bool IsDoorOpen { get { return _doors[0].IsOpen; } }

        void Awake()
        {
            GetComponent<BoxCollider>().isTrigger = true;
            // An empty inspector list falls back to every Door on this object and its children.
            if (_doors.Length == 0)
            {
                _doors = GetComponentsInChildren<Door>();
            }

            // The timer counts down from the open time; a value below zero means the doors have
            // been opened.
            _doorOpenTimer = _doorOpenTime;
        }

        void OnTriggerStay(Collider other)
        {
            // The >= 0 check stops the countdown once it goes negative, so the doors open only
            // once per stay. With a 3 second open time, after 1.5 seconds the ratio passed on is
            // 0.5.
            if (other.gameObject.tag == "Player" && _doorOpenTimer >= 0)
            {
                _doorOpenTimer -= Time.deltaTime;
                // The timer sound starts only on the first stay call after entering, or after
                // leaving and coming back.
                if (_doorTriggerEnter == false)
                {
                    AkSoundEngine.PostEvent("Play_Timer", gameObject);
                    _doorTriggerEnter = true;
                }
                DoorsManager.Instance.OnDoorTriggerStay(transform, _doorOpenTimer / _doorOpenTime);
                if (_doorOpenTimer < 0)
                {
                    DoorsManager.Instance.OnDoorTriggerActionComplete();
                    AkSoundEngine.PostEvent("Stop_Timer", gameObject);
                    OpenDoors();
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "Player")
            {
                _doorTriggerEnter = false;
                DoorsManager.Instance.OnDoorTriggerActionComplete();
                AkSoundEngine.PostEvent("Stop_Timer", gameObject);
                if (_autoCloseOnTriggerExit)
                {
                    _doorOpenTimer = _doorOpenTime;
                    CloseDoors();
                }
                else if (_doorOpenTimer > 0)
                {
                    // Without auto close, opened doors stay open and the negative timer blocks new
                    // countdowns. An unfinished countdown restarts from full.
                    _doorOpenTimer = _doorOpenTime;
                }
            }

        }

        void OpenDoors()
        {
            for (int i = 0; i < _doors.Length; i++)
            {
                _doors[i].Open();
                // The open sound is posted once per door.
                AkSoundEngine.PostEvent("Play_WarehouseDoor", gameObject);
            }
        }

        void CloseDoors()
        {
            for (int i = 0; i < _doors.Length; i++)
            {
                _doors[i].Close();
            }
        }
    }
}
