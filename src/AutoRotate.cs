/*
 * Spins the object every frame by speed degrees per second around each world axis.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {

	public Vector3 speed;

	void Update () {
		transform.eulerAngles += speed * Time.deltaTime;
	}
}
