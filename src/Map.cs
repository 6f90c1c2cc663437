/*
 * Rotating minimap centred on the player, with one blip per enemy and one blip for the current
 * checkpoint. Start creates the enemy blips from the injected containers. LateUpdate then
 * re-centres and rotates the map image and moves the blips, after characters have moved that
 * frame. Checkpoints are followed in hierarchy order, moving on when the player comes close.
 */
using UnityEngine;
using Zenject;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Map")]
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// World offsets are divided by this value, so one world unit becomes five UI units on the
        /// map.
        /// </summary>
        private const float worldToUIScale = 0.2f;
        private const float checkpointChangeDistance = 5;
        private const float mapRadius = 155;

        [SerializeField]
        private Transform _mapImage;
        [SerializeField]
        private Transform _playerArrow;
        [SerializeField]
        private GameObject _enemyBlipPrefab;
        [SerializeField]
        private Transform _checkpointBlip;

        [Inject]
        [SerializeField]
        private CoverShooter.CharacterHealth _playerTarget;
        [HideInInspector]
        [SerializeField, Inject(Id = 1)]
        private Transform _enemyTargetsContainer;
        [SerializeField, Inject(Id = 2)]
        [HideInInspector]
        private Transform _checkpointsContainer;

        private CoverShooter.CharacterHealth[] _enemyTargets;
        private Transform[] _enemyBlips;
        private Transform[] _checkpoints;
        private int _activeCheckpoint;

        void Start()
        {
            _enemyTargets = _enemyTargetsContainer.GetComponentsInChildren<CoverShooter.CharacterHealth>();
            _enemyBlips = new Transform[_enemyTargets.Length];
            for (int i = 0; i < _enemyBlips.Length; i++)
            {
                GameObject enemyBlip = Instantiate(_enemyBlipPrefab, _mapImage);
                _enemyBlips[i] = enemyBlip.transform;
            }

            // GetComponentsInChildren includes the container's own Transform as well as its
            // descendants.
            _checkpoints = _checkpointsContainer.GetComponentsInChildren<Transform>();

            Destroy(_enemyBlipPrefab);
        }

        void LateUpdate()
        {
            if (_playerTarget == null)
            {
                // Unity's null check is also true for a destroyed object, so a lost player
                // reference is fetched again from the GameManager.
                _playerTarget = GameManager.Instance.PlayerHealth;
            }

            UpdateMap();
        }

        void UpdateMap()
        {
            ((RectTransform)_mapImage).pivot = new Vector2(0.5f + (_playerTarget.transform.position.x / 400), 0.5f + (_playerTarget.transform.position.z / 400));
            _mapImage.localPosition = Vector3.zero;
            _mapImage.localEulerAngles = new Vector3(0, 0, _playerTarget.transform.eulerAngles.y);

            for (int i = 0; i < _enemyBlips.Length; i++)
            {
                if (_enemyBlips[i])
                {
                    if (_enemyTargets[i].Health <= 0)
                    {
                        // Destroy takes effect at the end of the frame, so the position below is
                        // still set. On the next frame the blip tests false and is skipped.
                        Destroy(_enemyBlips[i].gameObject);
                    }

                    // Blips are children of the rotated map image, so they turn with it. An enemy
                    // 10 units east gives an offset of 50.
                    _enemyBlips[i].localPosition = new Vector3(_enemyTargets[i].transform.position.x - _playerTarget.transform.position.x,
                                                               _enemyTargets[i].transform.position.z - _playerTarget.transform.position.z, 0) / worldToUIScale;
                }
            }

            if (_activeCheckpoint < _checkpoints.Length)
            {
                Vector3 checkpointPos = new Vector3(_checkpoints[_activeCheckpoint].position.x - _playerTarget.transform.position.x,
                                                    _checkpoints[_activeCheckpoint].position.z - _playerTarget.transform.position.z, 0) / worldToUIScale;
                // For example, a checkpoint 40 world units away gives 200, which is clamped to
                // 155.
                checkpointPos = Vector3.ClampMagnitude(checkpointPos, mapRadius);
                _checkpointBlip.localPosition = checkpointPos;

                // The last checkpoint is never passed, so the blip keeps pointing at it.
                if ((_checkpoints[_activeCheckpoint].position - _playerTarget.transform.position).magnitude < checkpointChangeDistance && _activeCheckpoint < _checkpoints.Length - 1)
                {
                    _activeCheckpoint++;
                }
            }
        }
    }
}
