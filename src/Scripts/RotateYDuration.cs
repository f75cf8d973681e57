using System.Collections;
using UnityEngine;

public class RotateYDuration : MonoBehaviour {

	public float duration = 1.0f;
	public float angle = 360.0f;

	public void Launch() {
		StopAllCoroutines();
		StartCoroutine(Spin());
	}

	IEnumerator Spin() {
		Quaternion start = transform.localRotation;
		float time = 0;
		while (time < duration) {
			time += Time.deltaTime;
			transform.localRotation = start * Quaternion.Euler(0, angle * Mathf.Clamp01(time / duration), 0);
			yield return 0;
		}
	}
}
