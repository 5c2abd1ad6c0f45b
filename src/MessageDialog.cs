/*
 * Message box drawn from OnGUI with a single OK button. Pressing OK or joystick button 1 removes
 * this component and raises Terminated, which must have a subscriber or the call throws.
 */
using System;
using UnityEngine;

// Message box dialog
public class MessageDialog : MonoBehaviour
{
    public event EventHandler<EventArgs> Terminated;

    // Message content
    public string message{ private get; set; }

    // Skin
    public GUISkin mySkin { private get; set; }

    // OnGUI
    private void OnGUI()
    {
        GUI.skin = mySkin;
        GUI.depth = -1;
        float w = Screen.width;
        float h = Screen.height;

        // Prepare grouping
        GUI.Box(new Rect(w / 5, h / 3, w * 3/5, h / 3), message);
        if (GUI.Button(new Rect(w * 2 / 5, h / 2, w / 5, h / 10), "OK") || ClassTool.KeyDown(KeyCode.JoystickButton1))
        {
            Destroy(this);
            Terminated(this, EventArgs.Empty);
        }
    }
}
