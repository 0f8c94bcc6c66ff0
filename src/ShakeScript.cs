/*
 * Shakes the object around the position and rotation captured when ShakeIt is called, moving and
 * tilting it at random each frame while the intensity is above zero.
 */
using UnityEngine;

public class ShakeScript : MonoBehaviour {
	private Vector3 originPosition;
	private Quaternion originRotation;

	private float shake_decay;
	private float shake_intensity;

	public float multiplier = 1f;

	void Update() {
		if (shake_intensity > 0)
		{ 
			transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(originRotation.x + Random.Range(-shake_intensity, shake_intensity) * 0.2f, 
			                                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
			                                    originRotation.z + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
			                                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * 0.2f);
		}

		// Decay is per frame, not per second: intensity 0.2 lasts 100 frames at 0.002.
		shake_intensity -= shake_decay;
	}

	public void ShakeIt(float intensity) {
		originPosition = transform.position;
		originRotation = transform.rotation;

		// The request is scaled by multiplier; for example 0.5 with a multiplier of 2 gives 1.0.
		shake_intensity = intensity * multiplier;
		shake_decay = 0.002f;
	}
}
