/*
 * Sets the sleep timeout to -1, Unity's never-sleep value, so the screen stays on.
 */
using System;

[Serializable]
public class iPhoneDeviceSettings : UnityEngine.MonoBehaviour
{
	public virtual void Awake () {
		UnityEngine.Screen.sleepTimeout = -1;
	}
	
	public virtual void Main () {
		
	}
}
