/*
 * A singleton that fills its enemy health bar pool on Awake and hands out bars parented under
 * itself, each aimed at the camera injected with Id 3.
 */
using DortaTix;
using UnityEngine;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Enemy HealthBar Manager")]
    public class EnemyHealthBarManager : Singleton<EnemyHealthBarManager> 
    {
        [SerializeField] private Pool _enemyHealthBarPool;
        [SerializeField, Inject(Id = 3)] private Camera _targetCamera;

        protected override void Awake()
        {
            base.Awake();
            _enemyHealthBarPool.InitiatePool();
        }

        public HUDFilledImage GetHealthBar()
        {
            var poolObject = _enemyHealthBarPool.GetFromPool(Vector3.zero, Quaternion.identity, transform);

            var healthBar = poolObject.GetComponent<HUDFilledImage>();
            // Setting the camera lets the bar's Update project its target into screen space.
            healthBar.SetTargetCamera(_targetCamera);

            return healthBar;
        }
    }
}
