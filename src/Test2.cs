/*
 * One method logs a given string with Time.time; the other prints a fixed message.
 */
using UnityEngine;

public class Test2 : MonoBehaviour
{
    public void PrintEvent(string s)
    {
        Debug.Log("PrintEvent: " + s + " called at: " + Time.time);
    }
    public void TestFunction2()
    {
        Debug.Log("Test function called!");
    }
}
