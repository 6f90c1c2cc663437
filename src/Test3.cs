using UnityEngine;
using DortaTix;
using CommandoX;

public class Test3 : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            // R opens the rate dialog through the DialogCanvas singleton.
            Singleton<DialogCanvas>.Instance.OpenRateDialog();
        }
    }
}
