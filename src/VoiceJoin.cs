/*
 * Shows a full-screen window, toggled with T, for picking a microphone from VoiceChatRecorder's
 * devices. From it the user starts or stops recording and sees whether sound is transmitting.
 * Microphone permission is requested at start.
 */
using UnityEngine;

public class VoiceJoin : MonoBehaviour
{
    /// <summary>
    /// Flipped on each T press; OnGUI draws nothing while false.
    /// </summary>
    private bool toggle;

    private void Start()
    {
        Application.RequestUserAuthorization(UserAuthorization.Microphone);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
            toggle = !toggle;
    }

    private void OnGUI()
    {
        if (!toggle)
            return;
        // Inset 10 pixels on each side, so a 1920×1080 screen gives 1900×1060, drawn with no
        // style; the Box in Window supplies the background.
        GUILayout.Window(1, new Rect(10f, 10f, Screen.width - 20, Screen.height - 20), Window, string.Empty, GUIStyle.none);
    }

    private void Window(int id)
    {
        GUI.Box(new Rect(0f, 0f, Screen.width - 20, Screen.height - 20), string.Empty);
        if (VoiceChatRecorder.Instance.IsRecording)
        {
            GUILayout.Label(VoiceChatRecorder.Instance.Device);
            if (GUILayout.Button("Stop Recording"))
                VoiceChatRecorder.Instance.StopRecording();
        }
        else
        {
            GUILayout.Label("Select microphone to start recording");
            foreach (string availableDevice in VoiceChatRecorder.Instance.AvailableDevices)
            {
                if (GUILayout.Button(availableDevice))
                {
                    // The device is assigned before StartRecording is called.
                    VoiceChatRecorder.Instance.Device = availableDevice;
                    VoiceChatRecorder.Instance.StartRecording();
                }
            }
        }
        // The status line appears only once a device has been set.
        if (VoiceChatRecorder.Instance.Device == null)
            return;
        // The colour also stays set for the label drawn after it.
        GUI.color = VoiceChatRecorder.Instance.IsTransmitting ? Color.green : Color.red;
        GUILayout.Label(VoiceChatRecorder.Instance.IsTransmitting ? "Transmitting" : "Silent");
    }
}
