/*
 * Wraps the Wwise sound engine, loading one named sound bank into the default memory pool, posting
 * events by name on this GameObject, and stopping them by name with a sine-curve fade.
 */
using UnityEngine;

public class AudioMaster : MonoBehaviour
{
    uint bankID;

    protected void LoadBank()
    {
        //Load the bank.
        AkSoundEngine.LoadBank("Trinity_SoundBanks", AkSoundEngine.AK_DEFAULT_POOL_ID, out bankID);
    }

    public void PlayEvent(string eventName)
    {
        AkSoundEngine.PostEvent(eventName, this.gameObject);
    }

    public void StopEvent(string eventName, int fadeOut)
    {
        uint eventID = AkSoundEngine.GetIDFromString(eventName);
        // fadeOut is given in seconds and passed on in milliseconds, so 2 becomes a 2000 ms fade.
        AkSoundEngine.ExecuteActionOnEvent(eventID, AkActionOnEventType.AkActionOnEventType_Stop, gameObject, fadeOut*1000, AkCurveInterpolation.AkCurveInterpolation_Sine);
    }

}
