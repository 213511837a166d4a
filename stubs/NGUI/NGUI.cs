// Stands in for the NGUI interface kit: widgets, labels, sprites, anchors, tweens and the draggable list panel.
using AnimationOrTween;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
}

public class UIAnchor : MonoBehaviour {
	public Vector2 relativeOffset;
}

/// <summary>
/// Runs once, linearly, and then disables itself, whereas NGUI's UITweener also offers easing
/// methods, loop and ping-pong styles and finish notifications.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	float factor;
	Direction dir = Direction.Forward;

	void Update () {
		factor = Mathf.Clamp01(factor + (duration > 0 ? Time.deltaTime / duration : 1f) * (int)dir);
		Sample(factor);
		if (factor == (dir == Direction.Forward ? 1f : 0f)) enabled = false;
	}

	public void Play (bool forward = true) {
		dir = forward ? Direction.Forward : Direction.Reverse;
		enabled = true;
	}

	public void PlayForward () { Play(true); }

	public void Reset () {
		factor = dir == Direction.Reverse ? 1f : 0f;
		Sample(factor);
	}

	protected abstract void Sample (float f);
}

public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;
	protected override void Sample (float f) {
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample (float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void Sample (float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener {
	public Vector3 from, to;
	protected override void Sample (float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class UIDraggablePanel : MonoBehaviour {
	Vector3 home, last;
	bool homeSet;
	Camera dragCam;

	// A press of the mouse or the first finger on one of the panel's children drags the panel with it; on release a UICenterOnChild recentres it.
	void Update () {
		bool finger = Input.touchCount > 0;
		Vector3 at = finger ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
		if (finger ? Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0)) {
			Center();
			dragCam = null;
			foreach (Camera c in FindObjectsOfType<Camera>())
				if (dragCam == null && c.enabled && Physics.Raycast(c.ScreenPointToRay(at), out RaycastHit hit))
					for (Transform t = hit.transform.parent; t != null; t = t.parent) if (t == transform) dragCam = c;
		} else if (dragCam != null) {
			transform.position += dragCam.ScreenPointToRay(at).origin - dragCam.ScreenPointToRay(last).origin;
			if (finger ? Input.GetTouch(0).phase == TouchPhase.Ended : !Input.GetMouseButton(0)) {
				dragCam = null;
				GetComponent<UICenterOnChild>()?.Recenter();
			}
		}
		last = at;
	}

	internal Vector3 Center () {
		if (!homeSet) { home = transform.localPosition; homeSet = true; }
		return transform.parent != null ? transform.parent.TransformPoint(home) : home;
	}

	public void ResetPosition () {
		Center();
		transform.localPosition = home;
	}

	/// <summary>
	/// Only shifts localPosition, whereas NGUI's draggable panel also offsets its clip range by the
	/// same amount.
	/// </summary>
	public void MoveRelative (Vector3 relative) {
		Center();
		transform.localPosition += relative;
	}

	public void MoveAbsolute (Vector3 absolute) {
		MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
	}
}

public class UICenterOnChild : MonoBehaviour {
	/// <summary>
	/// Snaps the panel at once so that the nearest direct child sits at its centre, whereas NGUI's
	/// UICenterOnChild springs the panel there over time.
	/// </summary>
	public void Recenter () {
		Transform p = transform;
		while (p.GetComponent<UIDraggablePanel>() == null && p.parent != null) p = p.parent;
		UIDraggablePanel panel = p.GetComponent<UIDraggablePanel>();
		Vector3 c = panel != null ? panel.Center() : p.position;
		Transform best = null;
		foreach (Transform t in GetComponentsInChildren<Transform>(true)) {
			if (t.parent == transform && (best == null || (t.position - c).sqrMagnitude < (best.position - c).sqrMagnitude)) best = t;
		}
		if (best == null) return;
		Vector3 o = p.InverseTransformPoint(best.position) - p.InverseTransformPoint(c);
		o.z = 0;
		p.localPosition -= o;
	}
}
