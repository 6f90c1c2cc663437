/*
 * Keeps a static registry of live aim targets. Each instance adds itself in Awake and removes
 * itself in OnDestroy or OnDead. Height reports the CharacterMotor's current height when a motor
 * is present, and a serialized fallback otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using CoverShooter;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Character/Character Aim Target")]
    [RequireComponent(typeof(CharacterHealth))]
    public class CharacterAimTarget : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance. Removing a target that is already gone does nothing, so OnDead
        /// followed by OnDestroy is harmless.
        /// </summary>
        private static List<CharacterAimTarget> _allCharacterAimTargets = new List<CharacterAimTarget>();
        public static List<CharacterAimTarget> AllCharacterAimTargets { get { return _allCharacterAimTargets; } private set { _allCharacterAimTargets = value; } }
        CharacterMotor _characterMotor;

        public float Height
        {
            // The setter only changes the fallback, so it has no visible effect while a motor is
            // attached.
            get { if (_characterMotor) return _characterMotor.CurrentHeight; else return _height; }
            set { _height = value; }
        }

        [SerializeField]
        float _height = 1;
        [Tooltip("Higher the priority, more likely is the character to shoot this target")]
        public float minRadius;

        void Awake()
        {
            AllCharacterAimTargets.Add(this);

            _characterMotor = GetComponent<CharacterMotor>();
        }

        void OnDestroy()
        {
            AllCharacterAimTargets.Remove(this);
        }

        private void OnDead()
        {
            AllCharacterAimTargets.Remove(this);
        }
    }
}
