/*
 * Waits for the splash time after the scene starts, then loads the scene named Main.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Splash")]
    public class Splash : MonoBehaviour
    {
        [SerializeField]
        private float _splashTime = 5;

        /// <summary>
        /// Unity runs a Start that returns IEnumerator as a coroutine.
        /// </summary>
        IEnumerator Start()
        {
            yield return new WaitForSeconds(_splashTime);
            SceneManager.LoadScene("Main");
        }
    }
}
