/*
 * Registers the scene's player, camera and map objects with the Zenject container so other classes
 * can receive them by injection. Transforms are told apart by numeric ids: 5 is the player, 1 the
 * enemy targets, 2 the checkpoints and 3 the main camera. The main camera is also bound as a
 * Camera under id 3; the two id-3 bindings do not clash because their types differ.
 */
using CoverShooter;
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/Game Installer")]
    public class GameInstaller : MonoInstaller
    {
        [SerializeField] private Transform _mapEnemyTargetsContainer;

        [SerializeField] private Transform _mapCheckpointsContainer;

        /// <summary>
        /// Finds the object tagged Player on first use and caches it. If no such object exists, the
        /// bindings below fail when they read its transform or components.
        /// </summary>
        private GameObject PlayerCharacter
        {
            get
            {
                if (_playerCharacter == null)
                {
                    _playerCharacter = GameObject.FindGameObjectWithTag("Player");
                }

                return _playerCharacter;
            }
        }

        private GameObject _playerCharacter;

        public override void InstallBindings()
        {
            // These bindings are non-lazy, so they are resolved when the container starts rather
            // than at the first injection. The player's components come from the GameObject
            // itself, and the other objects come from scene searches done now.
            Container.Bind<Transform>().WithId(5).FromInstance(PlayerCharacter.transform).AsCached().NonLazy();
            Container.Bind<CharacterMotor>().FromComponentOn(PlayerCharacter).AsCached().NonLazy();
            Container.Bind<CharacterHealth>().FromComponentOn(PlayerCharacter).AsCached().NonLazy();
            Container.Bind<MobileController>().FromComponentOn(PlayerCharacter).AsCached().NonLazy();
            Container.Bind<InputController>().FromInstance(FindObjectOfType<InputController>()).AsCached().NonLazy();
            Container.Bind<CameraManager>().FromInstance(FindObjectOfType<CameraManager>()).AsCached().NonLazy();
            Container.Bind<CameraController>().FromInstance(FindObjectOfType<CameraController>()).AsCached().NonLazy();
            Container.Bind<Transform>().WithId(1).FromInstance(_mapEnemyTargetsContainer).AsCached().NonLazy();
            Container.Bind<Transform>().WithId(2).FromInstance(_mapCheckpointsContainer).AsCached().NonLazy();
            Container.Bind<Transform>().WithId(3).FromInstance(Camera.main.transform).AsCached().NonLazy();
            Container.Bind<Camera>().WithId(3).FromInstance(Camera.main).AsCached().NonLazy();
            Container.Bind<PopUpTextPanel>().FromInstance(Singleton<PopUpTextPanel>.Instance).NonLazy();
        }
    }
}
