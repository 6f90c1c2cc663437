/*
 * Clears all PlayerPrefs on Awake. On each left click, it shows a fixed pop-up text at the clicked
 * point, projected 30 units in front of the main camera.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    void Awake()
    {
        PlayerPrefs.DeleteAll();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 testPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 30));

            FindObjectOfType<CommandoX.PopUpTextPanel>().ShowPopUpText(testPos, "5100", Color.white);
        }
    }
}
