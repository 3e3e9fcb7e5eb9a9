/*
 * Loops the object's local position through a list of points. It snaps to the first point, then
 * each leg passes the current position, the next point and that point's moveTime to
 * Interpolate.Position. It waits that long, stops the animation and moves to the next index,
 * wrapping back to 0.
 */
using UnityEngine;
using System.Collections;

public class AutoMove : MonoBehaviour {

	[System.Serializable]
	public class Point {
		public Vector3 position;
		public float moveTime = 1;
	}
	public Point[] points = new Point[0];
	
	void OnEnable() {
		if(points.Length == 0) {
			return;
		}
		// The coroutine is started by name so that OnDisable can stop it by the same name.
		StartCoroutine("Move_c");
	}
	
	void OnDisable() {
		StopCoroutine("Move_c");
	}
	
	IEnumerator Move_c() {
		transform.localPosition = points[0].position;
		int nextPointIndex = 1;
		// With a single point the index wraps to 0, so every leg targets the start point.
		if(nextPointIndex >= points.Length) {
			nextPointIndex = 0;
		}
		while(true) {
			Interpolate.Position anim = new Interpolate.Position(transform, transform.localPosition, points[nextPointIndex].position, points[nextPointIndex].moveTime, true, null);
			yield return new WaitForSeconds(points[nextPointIndex].moveTime);
			nextPointIndex++;
			if(nextPointIndex >= points.Length) {
				nextPointIndex = 0;
			}
			anim.Stop();
		}
	}
}
