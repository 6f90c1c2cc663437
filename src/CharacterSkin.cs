/*
 * Applies the saved active skin when the character wakes, assigning the matching body and head
 * materials to its renderers.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Character/Character Skin")]
    public class CharacterSkin : MonoBehaviour
    {
        [SerializeField]
        private Renderer[] _bodyMatRenderers;
        [SerializeField]
        private Renderer[] _bodyHeadMatRenderers;
        [SerializeField]
        private Material[] _bodyMats;
        [SerializeField]
        private Material[] _bodyHeadMats;

        private void Awake()
        {
            SetSkin();
        }

        /// <summary>
        /// activeSkin indexes both material arrays, so each array needs an entry at that index.
        /// sharedMaterial assigns the material itself, without making a per-renderer copy.
        /// </summary>
        private void SetSkin()
        {
            for (int i = 0; i < _bodyMatRenderers.Length; i++)
            {
                _bodyMatRenderers[i].sharedMaterial = _bodyMats[Singleton<SavegameManager>.Instance.userData.skinsData.activeSkin];
            }
            for (int i = 0; i < _bodyHeadMatRenderers.Length; i++)
            {
                _bodyHeadMatRenderers[i].sharedMaterial = _bodyHeadMats[Singleton<SavegameManager>.Instance.userData.skinsData.activeSkin];
            }
        }
    }
}
