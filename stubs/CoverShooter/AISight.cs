// Stands in for the Cover Shooter asset's AISight: whether an enemy has noticed the player.
using UnityEngine;

namespace CoverShooter
{
    public class AISight : MonoBehaviour
    {
        public bool IsAlerted { get; set; }
    }
}
