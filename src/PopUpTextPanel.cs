/*
 * Single panel that owns a pool of PopUpText objects, initialised in Awake. ShowPopUpText takes
 * one from the pool and places it under this panel at the world point's screen position. It then
 * resets the object's scale and starts its text animation.
 */
using UnityEngine;
using DortaTix;
using Zenject;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/PopUp Text Panel")]
    public class PopUpTextPanel : Singleton<PopUpTextPanel>
    {
        [SerializeField, Inject(Id = 3)]
        private Camera _mainCamera;
        [SerializeField]
        private Pool _popupTextPool = new Pool();

        public Camera MainCamera { get { return _mainCamera; } }

        protected override void Awake()
        {
            base.Awake();
            _popupTextPool.InitiatePool();
        }

        public void ShowPopUpText(Vector3 worldPos, string text, Color color)
        {
            PoolObject poolObject = _popupTextPool.GetFromPool(MainCamera.WorldToScreenPoint(worldPos), Quaternion.identity, transform);
            poolObject.transform.localScale = Vector3.one;
            PopUpText popUpText =  poolObject.GetComponent<PopUpText>();
            popUpText.SetText(worldPos, text, color);
        }
    }
}
