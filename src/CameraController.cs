/*
 * Drives a Unity camera from FixedUpdate. Each physics step it samples how far the injected
 * character target moved, keeps a smoothed copy of that motion and, while updating is enabled,
 * runs the routine for the current _cameraType. Character mode dispatches again on
 * _characterCameraType to a trailing follow, a forward-leading follow, a top-down orbit or a
 * velocity-blended chase. LookAt only turns toward a point, and MoveTo leaves the transform
 * wherever it was put. A separate pivot GameObject is turned by mouseDelta for the orbit modes,
 * and MoveCameraVia plays a node path in a coroutine that feeds _targetFOV, which UpdateFOV eases
 * toward on every update.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    /// <summary>
    /// RequireComponent keeps a Camera on this object, which Start fetches into _camera before any
    /// field-of-view write.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("CommandoX/Camera/Controller")]
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Selects the branch UpdateCam runs. MoveTo positions nothing, so a pose set by
        /// SetCameraToPos or the path coroutine is kept while FOV easing continues.
        /// </summary>
        public enum CameraType
        {
            Character,
            LookAt,
            MoveTo
        }
        /// <summary>
        /// Read only while _cameraType is Character. Follow maps to UpdateCamFollow, Follow2 to
        /// UpdateCamFollow2, Follow3 to UpdateCamTPSTopDown, and anything else to
        /// UpdateCamCharacter.
        /// </summary>
        public enum CharacterCameraType
        {
            Default,
            Follow2,
            Follow3,
            Follow
        }

        /// <summary>
        /// Layer index 2 is Unity's built-in Ignore Raycast layer. UpdateCamTPS puts the target's
        /// collider objects on it only for the duration of its sphere cast.
        /// </summary>
        private const int _ignoreRaycastLayerInt = 2;

        /// <summary>
        /// SetCameraToCharacter overwrites this with twice the target's local Y scale, so a scale
        /// of 1.2 puts the aim point 2.4 units above the pivot.
        /// </summary>
        [SerializeField]
        private float _characterHeight = 3f;
        /// <summary>
        /// Only the direction of this offset is used, since every mode normalizes it and takes the
        /// length from _camDistance. The default (0, 2.3, -2.8) has length about 3.62, giving a
        /// unit direction of roughly 0.635 up and 0.773 back.
        /// </summary>
        [SerializeField]
        private Vector3 _camOffset = new Vector3(0, 4, -2.85f);
        /// <summary>
        /// With the default offset and a distance of 10, the camera sits about 6.35 units above and
        /// 7.73 units behind the aim point.
        /// </summary>
        [SerializeField]
        private float _camDistance = 8.9f;
        // *** forward offset for CharacterCameraType.Follow2 ***
        [SerializeField]
        private float _frontLookDistance = 2;
        /// <summary>
        /// The -1 mask selects every layer for the collision sphere cast.
        /// </summary>
        [SerializeField]
        private LayerMask _hitLayer = -1;
        // *** free cam ***
        [SerializeField]
        [Range(0.01f, 5)]
        private float _freeCamSensitivity = 1;
        [SerializeField]
        private Vector3 _rotationWeight = Vector3.one;
        /// <summary>
        /// Bounds on the dot product of world up with the pivot's forward, which RotateCam compares
        /// before it applies vertical input. Outside them, only vertical input of the sign checked
        /// for that side is applied.
        /// </summary>
        public float minAngleCos = 0.5f;
        public float maxAngleCos = -0.866f;

        /// <summary>
        /// Raw look input read on each update. It is smoothed into _mouseDelta before use, and a
        /// smoothed value within 0.02 on an axis counts as no input on that axis.
        /// </summary>
        public Vector2 mouseDelta;

        /// <summary>
        /// Zenject injects the transform bound with id 5. Awake relies on this injection having
        /// happened before it assigns TargetTransform.
        /// </summary>
        [Inject(Id = 5)]
        private Transform _characterTarget;
        /// <summary>
        /// Its HasMovement flag ends the instant snap in UpdateCamCharacter as soon as movement is
        /// reported.
        /// </summary>
        [Inject]
        private CoverShooter.MobileController _mobileController;

        private CameraType _cameraType;

        private Camera _camera;

        private Vector3 _targetPos;

        private Vector3 _backwardDirection;
        private Vector3 _backwardDirectionTarget;
        private Vector3 _backwardDirectionCam;
        private Vector3 _targetForward;
        private Vector3 _currentTargetForward;

        private float _targetFOV = 50;
        private float _lookAtSpeed = 2;

        /// <summary>
        /// Set by SetCameraInstantly and read only by UpdateCamCharacter. While true, the camera
        /// takes the character's own back direction directly.
        /// </summary>
        private bool _settingInstantCamera;

        /// <summary>
        /// Start sets this to true, so the serialized value only matters before Start runs.
        /// </summary>
        [SerializeField]
        private bool _updateCam = false;
        private Vector3 _previousTargetPos;
        /// <summary>
        /// This is a displacement per physics step, not divided by time. With the default 0.02 s
        /// step, the Lerp in FixedUpdate closes 2% of the gap to it each step.
        /// </summary>
        private Vector3 _targetVelocity;
        private Vector3 _targetVelocityLerped;

        /// <summary>
        /// Weight from 0 to 1 given to the character's own back direction over the camera's current
        /// heading.
        /// </summary>
        private float _velocityBackDirectionFactor;

        /// <summary>
        /// Holds the running path coroutine. The coroutine clears it when it finishes, and
        /// MoveCameraVia replaces it when a new path starts.
        /// </summary>
        private Coroutine _moveViaCoroutine;

        private CharacterCameraType _characterCameraType;

        private float _shakeTime;
        private Vector3 __backDirnTemp;
        /// <summary>
        /// World-space unit direction from the pivot out to the camera.
        /// </summary>
        private Vector3 __camLocalDirection;


        public bool IsMovingVia => _moveViaCoroutine != null;

        /// <summary>
        /// Creates the pivot as its own scene object, so its rotation persists from update to
        /// update independently of the camera. Assigning TargetTransform here lets Start read
        /// _targetTransform.position.
        /// </summary>
        void Awake()
        {
            _mainCameraTransform = transform;
            var controller = new GameObject("CameraController");
            _controllerTransform = controller.transform;
            TargetTransform = _characterTarget;
        }

        /// <summary>
        /// Overrides the serialized _frontLookDistance with 1 and enables updates before the first
        /// switch to the Default character mode.
        /// </summary>
        void Start()
        {

            // This must run before SetCameraToCharacter(true, ...), which writes
            // _camera.fieldOfView.
            _camera = GetComponent<Camera>();
            _previousTargetPos = _targetTransform.position;
            _frontLookDistance = 1;
            _updateCam = true;
            SetCameraToCharacter(true, CharacterCameraType.Default);
        }

        Transform _controllerTransform;
        Transform _mainCameraTransform;
        Transform _targetTransform;
        /// <summary>
        /// Assigning a target caches its layer and collects the distinct GameObjects that carry its
        /// colliders. UpdateCamTPS later moves those objects to layer 2 and back.
        /// </summary>
        Transform TargetTransform
        {
            get { return _targetTransform; }
            set
            {
                _targetTransform = value;
                _targetLayer = _targetTransform.gameObject.layer;
                _targetCollders = _targetTransform.GetComponentsInChildren<Collider>();
                _colliderGameObjects.Clear();
                int alreadyListed = 0;
                for (int i = 0; i < _targetCollders.Length; i++)
                {
                    // The scan stops at the first trigger collider in GetComponentsInChildren
                    // order, so colliders after it are not collected.
                    if (_targetCollders[i].isTrigger)
                        break;
                    alreadyListed = 0;
                    for (int j = 0; j < _colliderGameObjects.Count; j++)
                    {
                        if(_targetCollders[i].gameObject == _colliderGameObjects[j])
                        {
                            // The value 100 marks an object already in the list. For example, two
                            // colliders on one object add that object only once.
                            alreadyListed = 100;
                            break;
                        }
                    }
                    if(alreadyListed != 100)
                        _colliderGameObjects.Add(_targetCollders[i].gameObject);
                }
            }
        }
        float _targetCamDistance;
        Collider[] _targetCollders;
        int _targetLayer;

        RaycastHit _hitInfo;

        /// <summary>
        /// Motion is sampled before the update, so the speed blend in UpdateCamCharacter sees this
        /// step's movement.
        /// </summary>
        void FixedUpdate()
        {
            _targetVelocity = _targetTransform.position - _previousTargetPos;
            _targetVelocityLerped = Vector3.Lerp(_targetVelocityLerped, _targetVelocity, Time.fixedDeltaTime * 1);
            _previousTargetPos = _targetTransform.position;
            if (_updateCam)
                UpdateCam(Time.fixedDeltaTime);
        }

        /// <summary>
        /// Has an effect only in the Default character mode, because only UpdateCamCharacter reads
        /// the flag.
        /// </summary>
        public void SetCameraInstantly()
        {
            _settingInstantCamera = true;
        }


        public void SetUpdateCam(bool update)
        {
            _updateCam = update;
        }

        /// <summary>
        /// Returns to the character, refreshing the collider cache through TargetTransform. Every
        /// sub-mode uses distance 10 and FOV 50, and only Follow3 differs, with a far (0, 1, -12)
        /// offset and a 45-degree pivot pitch. When resetFOV is false, the field of view eases
        /// toward 50 through UpdateFOV instead of jumping.
        /// </summary>
        public void SetCameraToCharacter(bool resetFOV, CharacterCameraType characterCameraType = CharacterCameraType.Default)
        {
            TargetTransform = _characterTarget;
            _characterHeight = 2f * _characterTarget.localScale.y;
            _characterCameraType = characterCameraType;
            switch (_characterCameraType)
            {
                case CharacterCameraType.Follow:
                    _camOffset = new Vector3(0, 2.3f, -2.8f);
                    _camDistance = 10;
                    _targetFOV = 50;
                    break;
                case CharacterCameraType.Follow2:
                    _camOffset = new Vector3(0, 2.3f, -2.8f);
                    _camDistance = 10;
                    _targetFOV = 50;
                    break;
                case CharacterCameraType.Follow3:
                    _camOffset = new Vector3(0, 1, -12);
                    _camDistance = 10;
                    _targetFOV = 50;
                    // Pitch is set once here. UpdateCamTPSTopDown passes zero vertical input, so
                    // this pitch is kept.
                    _controllerTransform.localEulerAngles = new Vector3(45, _controllerTransform.localEulerAngles.y, _controllerTransform.localEulerAngles.z);
                    break;
                default:
                    _camOffset = new Vector3(0, 2.3f, -2.8f);
                    _camDistance = 10;
                    _targetFOV = 50;
                    break;
            }
            if (resetFOV)
                _camera.fieldOfView = _targetFOV;
            _cameraType = CameraType.Character;
            // Runs one step at once, so the new mode is applied without waiting for the next
            // physics tick.
            FixedUpdate();
        }

        /// <summary>
        /// Only rotation changes in LookAt mode. The turn factor is deltaTime * 0.1 * lookAtSpeed,
        /// so at a 0.02 s step with speed 1 the forward moves 0.2% of the remaining way each step.
        /// </summary>
        public void SetCameraLookAt(Vector3 lookAtPos, float targetFOV = 50, float lookAtSpeed = 1)
        {
            _targetPos = lookAtPos;
            _targetFOV = targetFOV;
            _lookAtSpeed = lookAtSpeed;
            _cameraType = CameraType.LookAt;
        }

        /// <summary>
        /// MoveTo makes UpdateCam skip positioning, so this pose holds until another mode is set.
        /// </summary>
        public void SetCameraToPos(Vector3 pos, Quaternion rotation)
        {
            transform.position = pos;
            transform.rotation = rotation;
            _cameraType = CameraType.MoveTo;
        }

        /// <summary>
        /// Any running path is stopped first, so only one coroutine drives the camera at a time.
        /// </summary>
        public void MoveCameraVia(CutSceneNode[] cutSceneNodes, bool endAtCharacter, System.Action onComplete = null)
        {
            if (_moveViaCoroutine != null)
                StopCoroutine(_moveViaCoroutine);
            _moveViaCoroutine = StartCoroutine(MoveViaCoroutine(cutSceneNodes, endAtCharacter, onComplete));
        }

        void UpdateCam(float deltaTime)
        {
            if (_cameraType == CameraType.Character)
                switch (_characterCameraType)
                {
                    case CharacterCameraType.Follow:
                        UpdateCamFollow(deltaTime);
                        break;
                    case CharacterCameraType.Follow2:
                        UpdateCamFollow2(deltaTime);
                        break;
                    case CharacterCameraType.Follow3:
                        UpdateCamTPSTopDown(deltaTime);
                        break;
                    default:
                        UpdateCamCharacter(deltaTime);
                        break;
                }
            else if (_cameraType == CameraType.LookAt)
                UpdateCamLookAt(deltaTime);
            else if (_cameraType == CameraType.MoveTo)
            { }

            UpdateFOV(deltaTime);
        }
        float _rotationTimer = 0;

        Vector2 _mouseDelta;

        /// <summary>
        /// Smoothing uses unscaledDeltaTime, while the rotation amount scales with Time.timeScale,
        /// so at timeScale 0 nothing turns. Yaw is applied around world up and pitch around the
        /// pivot's local right. For example, a smoothed x of 0.5 yaws 1.5 degrees at timeScale 1.
        /// </summary>
        void RotateCam(Vector2 mouseDelta, float deltaTime)
        {
            _mouseDelta = Vector2.Lerp(_mouseDelta, mouseDelta, Time.unscaledDeltaTime * 20);
            if (Mathf.Abs(_mouseDelta.x) > 0.02f || Mathf.Abs(_mouseDelta.y) > 0.02f)
            {
                _rotationTimer = 3;
                _controllerTransform.Rotate(Vector3.up * _mouseDelta.x * 3f * Time.timeScale, Space.World);
                var angleCos = Vector3.Dot(Vector3.up, _controllerTransform.forward);
                if ((angleCos > minAngleCos && angleCos < maxAngleCos) || (angleCos < minAngleCos && _mouseDelta.y > 0) || (angleCos > maxAngleCos && _mouseDelta.y < 0))
                    _controllerTransform.Rotate(-Vector3.right * _mouseDelta.y * 3f * Time.timeScale, Space.Self);
            }
            else if (_rotationTimer > 0)
                _rotationTimer -= deltaTime;
        }
        Vector3 _targetPosUpper;
        float _previousCamDistance;

        /// <summary>
        /// The pivot sits at 95% of the character height. A sphere cast of radius 0.25 from the
        /// pivot stops the camera 0.25 units off any hit surface. Without a hit, the distance eases
        /// from the last measured distance toward _camDistance at deltaTime * 10, so after being
        /// pushed in the camera moves back out gradually.
        /// </summary>
        void UpdateCamTPS(float deltaTime)
        {
            _targetPosUpper = _targetTransform.position + Vector3.up * _characterHeight * 0.95f;

            _backwardDirection = -_controllerTransform.forward;
            _controllerTransform.position = _targetPosUpper;
            // Rebuilding the rotation from the pivot's own forward with LookRotation drops any
            // roll.
            _controllerTransform.rotation = Quaternion.LookRotation(-_backwardDirection);

            RotateCam(mouseDelta, deltaTime);

            __camLocalDirection = _controllerTransform.TransformDirection(_camOffset).normalized;
            for (int i = 0; i < _colliderGameObjects.Count; i++)
                _colliderGameObjects[i].layer = _ignoreRaycastLayerInt;
            if (Physics.SphereCast(_targetPosUpper, 0.25f, __camLocalDirection, out _hitInfo, _camDistance, _hitLayer))
            {
                _mainCameraTransform.position = _hitInfo.point + _hitInfo.normal * 0.25f;
            }
            else
            {
                _mainCameraTransform.position = _targetPosUpper + __camLocalDirection * Mathf.LerpUnclamped(_previousCamDistance, _camDistance, deltaTime * 10);
            }
            // The original layer is restored immediately after the cast.
            for (int i = 0; i < _colliderGameObjects.Count; i++)
                _colliderGameObjects[i].layer = _targetLayer;
            _mainCameraTransform.rotation = _controllerTransform.rotation;
            _previousCamDistance = (_mainCameraTransform.position - _controllerTransform.position).magnitude;
        }

        List<GameObject> _colliderGameObjects = new List<GameObject>(16);

        /// <summary>
        /// The same pivot orbit without the collision cast. Only horizontal input is passed, so the
        /// pitch set in SetCameraToCharacter stays fixed.
        /// </summary>
        void UpdateCamTPSTopDown(float deltaTime)
        {
            _targetPosUpper = _targetTransform.position + Vector3.up * _characterHeight * 0.95f;

            _backwardDirection = -_controllerTransform.forward;
            _controllerTransform.position = _targetPosUpper;
            _controllerTransform.rotation = Quaternion.LookRotation(-_backwardDirection);

            RotateCam(new Vector2(mouseDelta.x, 0), deltaTime);

            __camLocalDirection = _controllerTransform.TransformDirection(_camOffset).normalized;
            _mainCameraTransform.position = _targetPosUpper + __camLocalDirection * Mathf.LerpUnclamped(_previousCamDistance, _camDistance, deltaTime * 10);
            _mainCameraTransform.rotation = _controllerTransform.rotation;
            _previousCamDistance = (_mainCameraTransform.position - _controllerTransform.position).magnitude;
        }

        /// <summary>
        /// The back direction comes from the camera's own flat heading, so the camera keeps its
        /// angle instead of swinging behind the character when it turns. Position eases at
        /// deltaTime * 3 and aim at deltaTime * 5.
        /// </summary>
        void UpdateCamFollow(float deltaTime)
        {
            _targetPosUpper = _targetTransform.position + Vector3.up * _characterHeight;

            _backwardDirection = (Vector3.up * _camOffset.y +
                (new Vector3(transform.forward.x, 0, transform.forward.z) * _camOffset.z)).normalized;
            _targetPos = _targetPosUpper + _backwardDirection * _camDistance;
            transform.position = Vector3.Lerp(transform.position, _targetPos, deltaTime * 3);
            transform.forward = Vector3.Lerp(transform.forward, _targetPosUpper - transform.position, deltaTime * 5);
        }

        /// <summary>
        /// Like UpdateCamFollow, but the back direction follows the target's facing, so the camera
        /// swings behind the character. The aim point also leads ahead by _frontLookDistance along
        /// a slowly smoothed forward.
        /// </summary>
        void UpdateCamFollow2(float deltaTime)
        {
            _targetForward = _targetTransform.forward;
            _targetForward.y = 0;
            _targetForward.Normalize();
            _currentTargetForward = Vector3.Lerp(_currentTargetForward, _targetForward, deltaTime * 1);

            _targetPosUpper = _targetTransform.position + Vector3.up * _characterHeight + _currentTargetForward * _frontLookDistance;

            _backwardDirection = (Vector3.up * _camOffset.y + 
                (new Vector3(_targetTransform.forward.x,0,_targetTransform.forward.z) * _camOffset.z)).normalized;
            _targetPos = _targetPosUpper + _backwardDirection * _camDistance;
            transform.position = Vector3.Lerp(transform.position, _targetPos, deltaTime * 3);
            transform.forward = Vector3.Lerp(transform.forward, _targetPosUpper - transform.position, deltaTime * 5);
        }

        /// <summary>
        /// Blends the character's back direction with the camera's current heading by speed. A
        /// smoothed displacement of 0.1 units per step gives a weight of 0.01 * 30 = 0.3, and full
        /// weight is reached near 0.18 units per step. A standing character therefore leaves the
        /// camera at its current angle.
        /// </summary>
        private void UpdateCamCharacter(float deltaTime)
        {
            _targetForward = _targetTransform.forward;
            _targetForward.y = 0;
            _targetForward.Normalize();
            _currentTargetForward = Vector3.Lerp(_currentTargetForward, _targetForward, deltaTime * 1);

            _targetPosUpper = _targetTransform.position + Vector3.up * _characterHeight + _currentTargetForward * _frontLookDistance;

            _backwardDirectionTarget = (Vector3.up * _camOffset.y + _targetForward * _camOffset.z).normalized;
            _backwardDirectionCam = (Vector3.up * _camOffset.y + new Vector3(transform.forward.x,0,transform.forward.z).normalized * _camOffset.z).normalized;
   

            if (_settingInstantCamera)
            {
                _backwardDirection = _backwardDirectionTarget;
                // The snap ends once the camera faces within a dot of 0.999 of the target
                // direction, or as soon as movement input arrives.
                if (Vector3.Dot(_backwardDirection, -transform.forward) > 0.999f || _mobileController.HasMovement)
                    _settingInstantCamera = false;
            }
            else
            {
                _velocityBackDirectionFactor = Mathf.Clamp01(_targetVelocityLerped.sqrMagnitude * 30);
                _backwardDirection = (_backwardDirectionTarget * _velocityBackDirectionFactor +
                    _backwardDirectionCam * (1 - _velocityBackDirectionFactor)).normalized;
            }
            _targetPos = _targetPosUpper + _backwardDirection * _camDistance;
            transform.position = Vector3.Slerp(transform.position, _targetPos, deltaTime * 3);
            // A Lerp factor of 1 returns the target vector itself, so the camera always aims
            // straight at the aim point.
            transform.forward = Vector3.Lerp(transform.forward, _targetPosUpper - transform.position, 1);
            _mouseDelta = Vector2.Lerp(_mouseDelta, mouseDelta, deltaTime * 20);
            if (Mathf.Abs(_mouseDelta.x) > 0.02f)
            {
                _rotationTimer = 3;
                // Orbiting changes the camera's heading, which feeds _backwardDirectionCam on the
                // next step, so the new angle holds while the character stands still.
                transform.RotateAround(_targetPosUpper, Vector3.up, _mouseDelta.x * 3f * Time.timeScale);
            }
            else if (_rotationTimer > 0)
                _rotationTimer -= deltaTime;
        }

        void UpdateCamLookAt(float deltaTime)
        {
            transform.forward = Vector3.Lerp(transform.forward, _targetPos - transform.position, deltaTime * 0.1f * _lookAtSpeed);
        }

        /// <summary>
        /// At a 0.02 s step the factor is 0.03, so the field of view closes 3% of the gap each
        /// step.
        /// </summary>
        void UpdateFOV(float deltaTime)
        {
            _camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, _targetFOV, deltaTime * 1.5f);
        }

        /// <summary>
        /// With endAtCharacter, a temporary node is appended at the pose UpdateCamCharacter would
        /// settle on from the current heading. The camera snaps to the first node, waits while a
        /// loading screen exists, then for each segment waits that node's delay and eases position,
        /// forward and target FOV with that node's easing functions. The mode stays MoveTo
        /// afterwards, so the final pose holds.
        /// </summary>
        System.Collections.IEnumerator MoveViaCoroutine(CutSceneNode[] cutSceneNodes, bool endAtCharacter = true, System.Action onComplete = null)
        {
            _cameraType = CameraType.MoveTo;
            if (endAtCharacter)
            {
                // The caller's array is copied into a longer one, so the appended node never
                // modifies the caller's array.
                var tempCutSceneNodes = cutSceneNodes;
                cutSceneNodes = new CutSceneNode[tempCutSceneNodes.Length + 1];
                for (int i = 0; i < tempCutSceneNodes.Length; i++)
                    cutSceneNodes[i] = tempCutSceneNodes[i];

                var endCutSceneNodeObj = new GameObject("CamMoveViaLastNode");
                var endCutSceneNode = endCutSceneNodeObj.AddComponent<CutSceneNode>();
                _targetForward = _targetTransform.forward;
                _targetForward.y = 0;
                _targetForward.Normalize();
                // The smoothed forward is set directly, so the end pose matches a camera that has
                // already settled.
                _currentTargetForward = _targetForward;
                _targetPosUpper = _targetTransform.position + Vector3.up * _characterHeight + _currentTargetForward * _frontLookDistance;
                _backwardDirectionCam = (Vector3.up * _camOffset.y + new Vector3(transform.forward.x, 0, transform.forward.z).normalized * _camOffset.z).normalized;
                _backwardDirection = _backwardDirectionCam;
                _targetPos = _targetPosUpper + _backwardDirection * _camDistance;
                endCutSceneNodeObj.transform.position = _targetPos;
                endCutSceneNodeObj.transform.forward = Vector3.Lerp(endCutSceneNodeObj.transform.forward, _targetPosUpper - endCutSceneNodeObj.transform.position, 1);
                cutSceneNodes[cutSceneNodes.Length - 1] = endCutSceneNode;
            }

            for (int i = 0; i < cutSceneNodes.Length; i++)
                cutSceneNodes[i].UpdateEaseFunction();

            // An empty array with endAtCharacter false causes no snap and no segments, and the
            // callback still runs.
            if (cutSceneNodes.Length >= 1)
            {
                transform.position = cutSceneNodes[0].transform.position;
                transform.eulerAngles = cutSceneNodes[0].transform.eulerAngles;
            }


            int currentNode = 0;

            // Polls once per frame until the loading screen instance evaluates false.
            while (DortaTix.Singleton<LoadingScreen>.Instance)
                yield return null;

            while (currentNode < cutSceneNodes.Length - 1)
            {
                float t = 0;
                var segmentLength = (cutSceneNodes[currentNode + 1].transform.position - cutSceneNodes[currentNode].transform.position).magnitude;
                // A rate relative to segment length. A node speed of 5 over 20 units gives 0.25,
                // so t grows by 2.5 per second and the segment takes 0.4 s. A zero-length segment
                // with a positive speed gives an infinite rate, and clamping finishes it in one
                // frame.
                var speed = cutSceneNodes[currentNode].speed / segmentLength;
                bool continueloop = true;

                // Only a segment's starting node supplies a delay, so the last node's delay is
                // never waited on.
                yield return new WaitForSeconds(cutSceneNodes[currentNode].delay);
                while (continueloop)
                {
                    transform.position = Vector3.Lerp(cutSceneNodes[currentNode].transform.position, cutSceneNodes[currentNode + 1].transform.position, cutSceneNodes[currentNode].moveEasingFunction(0, 1, t));
                    transform.forward = Vector3.Lerp(cutSceneNodes[currentNode].transform.forward, cutSceneNodes[currentNode + 1].transform.forward, cutSceneNodes[currentNode].rotateEasingFunction(0, 1, t));
                    _targetFOV = Mathf.Lerp(cutSceneNodes[currentNode].camFieldOfView, cutSceneNodes[currentNode + 1].camFieldOfView, cutSceneNodes[currentNode].fovEasingFunction(0, 1, t));
                    // The pose is written before t advances, so after t reaches 1 one more pass
                    // writes the exact end pose and then exits.
                    if (t < 1)
                    {
                        t += Time.deltaTime * 10 * speed;
                        t = Mathf.Clamp01(t);
                        continueloop = true;
                    }
                    else
                    {
                        continueloop = false;
                    }
                    yield return null;
                }
                currentNode++;
            }

            // Only the appended temporary node is destroyed, and the caller's nodes are left in
            // place.
            if (endAtCharacter)
                Destroy(cutSceneNodes[cutSceneNodes.Length - 1].gameObject);

            // Cleared before onComplete, so a path the callback starts keeps its own coroutine.
            _moveViaCoroutine = null;
            onComplete?.Invoke();
        }
    }



}
