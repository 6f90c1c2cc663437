/*
 * Takes a screenshot without the main camera or UI when a key is pressed. It hides the main camera
 * and all canvases, then requests a capture named after the scene, this object's X and Z position
 * and its camera's orthographic size. Everything hidden is switched back on in the following
 * frame.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Cheats/MapCapture")]
    public class MapCapture : MonoBehaviour
    {
        public string savePath = "Map/";
        public int quality = 2;
        public KeyCode captureKeyCode = KeyCode.Alpha2;

        /// <summary>
        /// Set on the capture frame so that the next Update restores what was hidden.
        /// </summary>
        private bool _captured = false;
        private Camera _mainCamera;
        private Canvas[] _canvas;

        void Update()
        {

            // The screenshot is taken at the end of the frame, so the hidden objects come back
            // only on the following frame.
            if (_captured)
            {
                if (_mainCamera)
                {
                    _mainCamera.gameObject.SetActive(true);
                }

                for (int i = 0; i < _canvas.Length; i++)
                {
                    _canvas[i].gameObject.SetActive(true);
                }

                _captured = false;
            }
            else if (Input.GetKeyDown(captureKeyCode))
            {
                _captured = true;
                _mainCamera = Camera.main;
                if (_mainCamera)
                {
                    _mainCamera.gameObject.SetActive(false);
                }

                _canvas = FindObjectsOfType<Canvas>();
                for (int i = 0; i < _canvas.Length; i++)
                {
                    _canvas[i].gameObject.SetActive(false);
                }

                // Needs a Camera on this object. Scene Level1 at x 10, z -5 with size 20 gives
                // Level1____X10_Z-5_Size20.
                string captureName = SceneManager.GetActiveScene().name + "____X" + transform.position.x + "_Z" + transform.position.z + "_Size" + GetComponent<Camera>().orthographicSize;
                // The folder is built one level above Application.dataPath, while the capture call
                // is given the relative savePath.
                string folderPath = Path.Combine(Application.dataPath, "../") + "/" + savePath;
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                // quality is passed as the supersize factor, so 2 doubles the width and height.
                ScreenCapture.CaptureScreenshot(savePath + captureName + ".png", quality);
                Debug.Log(captureName + " Saved!");
            }
        }
    }
}
