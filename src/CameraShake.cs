/*
 * Shakes this object by moving it to random points around a stored rest position while a shake
 * magnitude counts down. Start stores the instance in a static field, which lets any script call
 * IncreaseMagnitude. That call needs a CameraShake whose Start has already run. Only the position
 * is changed, never the rotation.
 */
using UnityEngine;

[System.Serializable]
public class CameraShake : MonoBehaviour
{
	
	public float maximumMagnitude = 1f
		;
	
	public float baseTranslationFactor = 0.01f
		;
	
	public float baseRotationFactor = 0.01f
		;
	
	public float decreaseRate = 1f
		;
		
	private float currentMagnitude = 0;
	
	private Vector3 originalPosition = Vector3.zero;
	
	private Quaternion originalRotation = new Quaternion();
	
	private Transform t = null;
	
	[System.NonSerialized]
	public static CameraShake cameraShake = null;
	
	public virtual void Start () {
		t = transform;
		cameraShake = this;
		originalPosition = t.position;
		originalRotation = t.rotation;
	}

	public virtual void LateUpdate () {

		if (currentMagnitude > 0f) {
			// In the scene named "MenuScene", the rest pose is read again on every shaking frame,
			// so a camera that is being animated keeps following its animation instead of being
			// pulled back to its Start pose.
			if (Application.loadedLevelName=="MenuScene") {
				originalPosition = t.position;
				originalRotation = t.rotation;
			}
			
			t.position = originalPosition + Random.insideUnitSphere * baseTranslationFactor * currentMagnitude;
	
			// The decay is linear, so with decreaseRate 1 a magnitude of 1 runs out after about
			// one second.
			currentMagnitude -= decreaseRate * Time.deltaTime;
	
		} else {
			// The subtraction can overshoot below zero, and this resets the magnitude to exactly
			// 0.
			currentMagnitude = 0f;
		}
	}
	
	public static void  IncreaseMagnitude(float amount) {
		cameraShake.currentMagnitude += amount;
		// Shakes add up but are capped at maximumMagnitude, so with the default of 1 a request of
		// 100 gives a magnitude of 1.
		cameraShake.currentMagnitude = Mathf.Min(cameraShake.currentMagnitude, cameraShake.maximumMagnitude);
	}
	
	public virtual void Main () {}
}
