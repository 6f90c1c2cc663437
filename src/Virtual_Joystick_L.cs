/*
 * Mirrors the physical movement stick onto an on-screen joystick image each frame. Non-zero input
 * is clamped to unit length and stored in input_vector_L. The knob child is then offset from the
 * background's centre by up to half the background's size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Virtual_Joystick_L : MonoBehaviour
{

    Image bg_image;
    Image joystick_image;
    public Vector3 input_vector_L;

    // Start is called before the first frame update
    void Start()
    {
        bg_image = GetComponent<Image>();
        // Expects the knob image to be the first child.
        joystick_image = transform.GetChild(0).GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Zero input skips the update, so input_vector_L and the knob keep their last values
        // instead of recentring.
        if (Physical_JoyStick.JoyStickMovement() != new Vector3(0f, 0f, 0f))
        {
            input_vector_L = Physical_JoyStick.JoyStickMovement();

            if (input_vector_L.magnitude > 1.0f)
            {
                input_vector_L = input_vector_L.normalized;
            }
            // Moving Joystik img
            Update_Image(input_vector_L);
        }
    }

    public void Update_Image(Vector3 Input_Vector)
    {
        // Input x drives horizontal offset and z drives vertical offset. For example, input (1, 0,
        // 0.5) on a 200x100 background places the knob at (100, 25).
        joystick_image.rectTransform.anchoredPosition = new Vector3(Input_Vector.x * (bg_image.rectTransform.sizeDelta.x / 2), Input_Vector.z * (bg_image.rectTransform.sizeDelta.y / 2));
    }
}
