// Stands in for the Cover Shooter asset's Gun: its range and its clip, which starts full.
using UnityEngine;

namespace CoverShooter
{
    public class Gun : MonoBehaviour
    {
        [SerializeField] private float _distance = 50f;
        [SerializeField] private int _clipSize = 30;

        // Unset until first written, so the clip starts full.
        private int? _clip;

        public float Distance
        {
            get { return _distance; }
        }

        /// <summary>
        /// Bullets left in the clip; settable so that tests can spend ammo.
        /// </summary>
        public int Clip
        {
            get { return _clip ?? _clipSize; }
            set { _clip = value; }
        }

        public int ClipSize
        {
            get { return _clipSize; }
        }
    }
}
