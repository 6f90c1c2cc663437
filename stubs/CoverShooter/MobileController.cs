// Stands in for the Cover Shooter asset's MobileController: whether the character is being moved.
using UnityEngine;

namespace CoverShooter
{
    public class MobileController : MonoBehaviour
    {
        /// <summary>
        /// Set by the game's InputController from the movement input.
        /// </summary>
        public bool HasMovement { get; set; }
    }
}
