/*
 * Clicking this object's collider calls cGUI.ToggleGUI.
 */
using UnityEngine;

public class LaunchBindingWindow : MonoBehaviour
{
    void OnMouseUpAsButton()
    {
        cGUI.ToggleGUI();
    }
}
