/*
 * Mirrors the physical aim stick onto an on-screen joystick image each frame. Non-zero input is
 * clamped to unit length and stored in input_vector_R, then the knob child is offset from the
 * background's centre.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Virtual_Joystick_R : MonoBehaviour
{
    Image bg_image;
    Image joystick_image;
    public Vector3 input_vector_R;

    // Start is called before the first frame update
    void Start()
    {
        bg_image = GetComponent<Image>();
        joystick_image = transform.GetChild(0).GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Zero aim input leaves input_vector_R and the knob at their last values rather than
        // recentring them.
        if (Physical_JoyStick.JoyStickAim() != new Vector3(0f, 0f, 0f))
        {
            input_vector_R = Physical_JoyStick.JoyStickAim();

            if (input_vector_R.magnitude > 1.0f)
            {
                input_vector_R = input_vector_R.normalized;
            }
            Update_Image(input_vector_R);
        }
    }
    public void Update_Image(Vector3 Input_Vector)
    {
        // The y component is ignored; for example, input (0.6, 0, -0.8) on a 100x100 background
        // gives (30, -40).
        joystick_image.rectTransform.anchoredPosition = new Vector3(Input_Vector.x * (bg_image.rectTransform.sizeDelta.x / 2), Input_Vector.z * (bg_image.rectTransform.sizeDelta.y / 2));
    }
}
