/*
 * Asset type created from the Armory/Guns menu. For each of two slots it only stores references to
 * gun, motor, ammo-bar and UI objects, plus numbers, flags and colours, and it has no logic of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoverShooter
{
    [CreateAssetMenu (fileName = "Gun Data", menuName = "Armory/Guns")]
    public class SOScript : ScriptableObject
    {
        public AmmoBar ammoBar1, ammoBar2;

        public Gun Target1, Target2;
        public CharacterMotor CM1, CM2;
        public float value1, value2;
        public bool hide1, hide2;
        public RectTransform BR1, BR2;
        public RectTransform FR1, FR2;
        public RectTransform Icon1, Icon2;
        public Text Name1, Name2;
        public Color AC1, AC2;
        public Color IAC1, IAC2;
    }
}
