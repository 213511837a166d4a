using UnityEngine;

/// <summary>
/// A tutorial popup that can freeze game time while open. A mouse release is raycast from UICam,
/// and a hit on either close object hides the box by scaling it to zero and resets time scale to 1.
/// After timeTilNext seconds, OpenNext shows the next tutorial and deactivates this one.
/// </summary>
public class TutorialBox : MonoBehaviour {
    public GameObject closeButton;
    public GameObject close2;
    public GameObject nextTutorial;
    public float timeTilNext;
    public Camera UICam;
    public bool pauseTime;
	void Start () {
        if (pauseTime)
        {
            // Time scale 0 pauses physics and scaled-time updates until a close button resets it
            // to 1.
            Time.timeScale = 0;
        }
	}
	
	void Update () {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100.0F))
            {
                print(hit.collider.gameObject);
                if (hit.collider.gameObject == closeButton)
                {
                    transform.localScale = Vector3.zero;
                    Invoke("OpenNext", timeTilNext);
                    // Time scale is back at 1 in the same frame, so the scaled-time Invoke delay
                    // can run out.
                    Time.timeScale = 1;
                }
                else if (hit.collider.gameObject == close2)
                {
                    transform.localScale = Vector3.zero;
                    Invoke("OpenNext", timeTilNext);
                    Time.timeScale = 1;
                }
            }
        }
	}
    void OpenNext()
    {
        nextTutorial.SetActive(true);
        gameObject.SetActive(false);
    }
}
