/*
 * Singleton that opens a cheats canvas after repeated calls to OpenCheatsPanel, and maps typed
 * codes to actions on Cheats.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/CheatsManager")]
    public class CheatsManager : Singleton<CheatsManager>
    {
        [SerializeField] private GameObject _cheatsCanvasPrefab;
        private int _clickCount;

        /// <summary>
        /// Counts calls up to 15; the sixteenth call instantiates the prefab and resets the
        /// counter, so every sixteenth call opens a new canvas.
        /// </summary>
        public void OpenCheatsPanel()
        {
            if (_clickCount < 15)
            {
                _clickCount += 1;
            }
            else
            {
                Instantiate(_cheatsCanvasPrefab);
                _clickCount = 0;
            }
        }

        public void ApplyCheat(string code)
        {
            // Lower-casing makes the match case-insensitive; unknown codes fall through to default
            // and do nothing.
            code = code.ToLower();

            switch (code)
            {
                case "playerimmortal":
                    Cheats.TogglePlayerImortalStatus();
                    break;

                case "add10k":
                    Cheats.AddCurrency();
                    break;

                case "add1lakh":
                    Cheats.AddCurrencyLakh();
                    break;

                default:
                    break;
            }
        }
    }
}
