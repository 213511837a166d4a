/*
 * Applies a tablet layout when the stored DeviceType preference equals 1. In that layout the gas,
 * brake, left and right controls are scaled to tabletScale, their UIAnchors get the per-control
 * offsets, and camBlock is moved to a fixed local position. For any other value the scene layout
 * is left unchanged.
 */
using UnityEngine;

public class TabletControl : MonoBehaviour {
    public Transform gas;
    public Transform brake;
    public Transform left;
    public Transform right;
    public Transform camBlock;
    public UIAnchor gasAnchor;
    public UIAnchor brakeAnchor;
    public UIAnchor leftAnchor;
    public UIAnchor rightAnchor;
    public Vector2 gasPos;
    public Vector2 brakePos;
    public Vector2 leftPos;
    public Vector2 rightPos;
    public Vector3 tabletScale;
	void Start () {
        if (PlayerPrefs.GetInt("DeviceType") == 1)
        {
            gas.localScale = tabletScale;
            brake.localScale = tabletScale;
            left.localScale = tabletScale;
            right.localScale = tabletScale;
            gasAnchor.relativeOffset = gasPos;
            brakeAnchor.relativeOffset = brakePos;
            leftAnchor.relativeOffset = leftPos;
            rightAnchor.relativeOffset = rightPos;
            // Fixed local position used only by the tablet layout.
            camBlock.transform.localPosition = new Vector3(0, -8.4f, 12);
        }
	}
}
