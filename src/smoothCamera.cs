using UnityEngine;

/// <summary>
/// A follow camera. In LateUpdate it sits distance behind target's yaw and eases toward target
/// height plus height. Dragging over cameraPlane spins target and changes height. OnTriggerStay
/// shrinks distance by 0.1 per physics step while touching a trigger. Once the camera leaves it,
/// Update regrows distance by 0.01 per frame back toward the value captured in Awake.
/// </summary>
public class smoothCamera : MonoBehaviour {
    public Transform target;
    public float distance;
    public float height;
    float heightDamping;
    float rotationDamping;
    float wantedRotationAngle;
    float wantedHeight;
    Quaternion currentRotation;
    float currentRotationAngle;
    float currentHeight;
    Vector2 mouseCurrent;
    Vector2 mouseStart;
    public bool editorMode;
    public int fingersTouching;
    public Camera UICam;
    public GameObject cameraPlane;
    private float setDistance;
    private bool inTrigger;
    void Awake()
    {
        heightDamping = 2.0f;
        rotationDamping = 2.0f;
        // Captured before any trigger contact, so this is the distance the camera returns to.
        setDistance = distance;
    }
	void Update () {
        if (!inTrigger && distance < setDistance)
        {
            distance += 0.01f;
        }
        fingersTouching = Input.touchCount;
        if (Input.GetKey(KeyCode.LeftControl))
        {
            // Holding left control counts as a two-finger touch, so editor-mode dragging can be
            // done with a mouse.
            fingersTouching = 2;
        }
        if (Input.GetMouseButtonDown(0))
        {
            mouseStart = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            // In editor mode dragging needs two or more fingers; otherwise one is enough.
            if ((editorMode && fingersTouching > 1) || !editorMode)
            {
                Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100.0F))
                {
                    if (hit.collider.gameObject == cameraPlane)
                    {
                        mouseCurrent = Input.mousePosition;
                        // Measured from the press point, not the previous frame, so holding still
                        // keeps turning: 100 pixels right gives 1 degree per frame.
                        Vector2 diff = new Vector2(mouseCurrent.x - mouseStart.x, mouseCurrent.y - mouseStart.y);
                        float offset = diff.x * 0.01f;
                        offset = Mathf.Clamp(offset, -45, 45);
                        target.Rotate(0, offset, 0);
                        float offsetH = height;
                        // Dragging up 100 pixels lowers height by 0.1 per frame, always kept
                        // within -1 to 6.
                        offsetH += diff.y * -0.001f;
                        offsetH = Mathf.Clamp(offsetH, -1, 6);
                        height = offsetH;
                    }
                    // Any ray hit flattens target to yaw only, dropping pitch and roll.
                    target.rotation = Quaternion.Euler(new Vector3(0, target.eulerAngles.y, 0));

                }
            }
        }
	}
    void LateUpdate()
    {
        wantedRotationAngle = target.eulerAngles.y;
        wantedHeight = target.position.y + height;
        currentRotationAngle = transform.eulerAngles.y;
        currentHeight = transform.position.y;
        // Damping 2 closes about 2 times deltaTime of the gap per frame, giving smooth lag.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        // Height is set apart from the orbit, so the camera is placed behind target horizontally
        // and then lifted.
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
    }
    void OnTriggerStay(Collider other) 
    {
        inTrigger = true;
        if (distance > 0)
        {
            distance -= 0.1f;
        }
    }
    void OnTriggerExit(Collider other)
    {
        inTrigger = false;
    }
}
