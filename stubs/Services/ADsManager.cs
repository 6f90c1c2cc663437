// Stands in for the game's ad service (ADsManager over the ads SDK): shows no ad and answers every
// rewarded video at once with the result held in _result (Finished unless a scene or test sets another).
using System;
using UnityEngine;

namespace CommandoX
{
    public enum ADShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public class ADsManager : MonoBehaviour
    {
        private static ADsManager _instance;

        [SerializeField] private ADShowResult _result = ADShowResult.Finished;

        /// <summary>
        /// The first ADsManager that woke, or, before any did, one found in the scene.
        /// </summary>
        public static ADsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ADsManager>();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The result every rewarded video reports.
        /// </summary>
        public ADShowResult Result
        {
            get { return _result; }
            set { _result = value; }
        }

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void ShowRewardedVideo(Action<ADShowResult> callback)
        {
            callback(_result);
        }
    }
}
