/*
 * While the pointer is held, shrinks the button to 90% scale and fades an optional graphic to
 * transparent. On release it eases both back to full scale and the remembered alpha. Each press or
 * release restarts one curve-shaped tween from the current state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonPressAnimation : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public UnityEngine.UI.Graphic fadingGraphic;
	public AnimationCurve animCurve = AnimationCurve.EaseInOut(0,0,1,1);
	private bool down;

	/// <summary>
	/// -1 means the alpha has not been captured yet; OnEnable records it only once, so later fades
	/// restore the starting value.
	/// </summary>
	private float alpha = -1;
	private float scaleDown = 0.9f;
	private float tt = 0.3f;

	void OnEnable() {
		if(fadingGraphic != null && alpha == -1) {
			alpha = fadingGraphic.color.a;
		}
		transform.localScale = Vector3.one;
	}

	public void OnPointerDown(PointerEventData eventData) {
		Animate(true);
	}
	public void OnPointerUp(PointerEventData eventData) {
		Animate(false);
	}

	void Animate(bool _down) {
		down = _down;
		// Stopping first keeps only one tween running, so a quick release reverses from wherever
		// the press had reached.
		StopCoroutine("Anim_c");
		StartCoroutine("Anim_c");
	}

	private Vector3 v31 = Vector3.zero;
	private Vector3 v32 = Vector3.one;
	private Color c1 = Color.white;
	private Color c2 = Color.white;
	IEnumerator Anim_c() {
		if(fadingGraphic != null) { c1 = fadingGraphic.color; }
		v31 = transform.localScale;
		if(down) {
			if(fadingGraphic != null) {
				c2 = fadingGraphic.color;
				c2.a = 0;
			}
			v32 = Vector3.one * scaleDown;
		}else {
			if(fadingGraphic != null) {
				c2 = fadingGraphic.color;
				c2.a = alpha;
			}
			v32 = Vector3.one;
		}
		float t = 0;
		float lf = 0;
		while(t < tt) {
			lf = t/tt;
			lf = animCurve.Evaluate(lf);
			if(fadingGraphic != null) {
				fadingGraphic.color = Color.Lerp(c1, c2, lf);
			}
			transform.localScale = Vector3.Lerp(v31, v32, lf);
			yield return null;
			t += Time.deltaTime;
		}
	}
}
