/*
 * A serializable event with a bool argument (ApkDownload's download-finished event).
 */
using UnityEngine.Events;

[System.Serializable]
public class BoolEvent : UnityEvent<bool>
{
}
