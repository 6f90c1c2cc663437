/*
 * Switches the HUD between panels for each game state and exposes one static instance. Each
 * handled state activates or opens one of the running panel, the pause dialog, the ad-offer dialog
 * and the game-over panel, and hides or closes the other three.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/GameState UI")]
    public class GameStateUI : MonoBehaviour
    {
        public enum State { Home, Running, Paused, GameoverAD, GameOver }

        [SerializeField] private GameObject _runningPanel;
        [SerializeField] private Dialog _pausePanel;
        [SerializeField] private Dialog _gameoverADPanel;
        [SerializeField] private GameObject _gameoverPanel;

        public static GameStateUI Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                // A second instance removes only this component, not its GameObject, and the first
                // one stays as Instance.
                Destroy(this);
            }
        }        

        public void SetActiveGameState(State state)
        {
            // State.Home has no case, so passing it leaves all four panels as they were.
            switch (state)
            {
                case State.Running:
                    _runningPanel.SetActive(true);

                    _pausePanel.CloseDialog();
                    _gameoverADPanel.CloseDialog();
                    _gameoverPanel.SetActive(false);
                    break;
                case State.Paused:
                    _runningPanel.SetActive(false);

                    _pausePanel.OpenDialog();
                    _gameoverADPanel.CloseDialog();
                    _gameoverPanel.SetActive(false);
                    break;
                case State.GameoverAD:
                    _runningPanel.SetActive(false);

                    _pausePanel.CloseDialog();
                    _gameoverADPanel.OpenDialog();
                    _gameoverPanel.SetActive(false);
                    break;
                case State.GameOver:
                    _runningPanel.SetActive(false);

                    _pausePanel.CloseDialog();
                    _gameoverADPanel.CloseDialog();
                    _gameoverPanel.SetActive(true);
                    break;
            }
        }
    }
}
