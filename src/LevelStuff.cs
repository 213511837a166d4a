/*
 * Times a checkpoint run: the timer starts once the vehicle moves, penalties add seconds, and the
 * run ends when every tagged checkpoint has been hit. Update keeps the nearest checkpoint as the
 * target, turns the UI arrow toward it, and refreshes the timer and checkpoint labels each frame.
 * startGame must run before penalty, since it fetches the tweens that penalty replays. Finish
 * hands over to the pause menu's end-of-level popup.
 */
using UnityEngine;

public class LevelStuff : MonoBehaviour {
	public int winCash;
	public int winAgainCash;
	public float goldCashBonus;
	public float damageCashReduction;

	[HideInInspector] public float timer;
	private float checkpointsTotal;
	[HideInInspector] public float checkpointsHit;
	
	private TweenColor colorChanger;
	private TweenColor penaltyColor;
	private TweenScale scaleChanger;
	private TweenPosition penaltyPosition;

	[HideInInspector] public bool startTimer;
	[HideInInspector] public bool finished;
	[HideInInspector] public bool setUp;

	public UILabel timerText;	
	public UILabel penaltyText;	
	public UILabel checkpoints;	
	public UILabel conesHit;	

	public Rigidbody vehicle;
	private TriggerRotate startGate;

	public int timePenalty;
	public int cratePenalty;
	public int penalties;

	public InGameButtons pauseStuff;
	public TruckControls truckStuff;
	public EndLevelInfo endLevelStuff;
	public GameObject levelEndStuff;
	
    public Transform arrowLook;
	public Transform arrowUI;
	public Transform mainCam;
	private Transform lookAtObject;
	
	public AudioSource audioSource;
	public AudioClip penaltySound;
	public AudioClip checkpointSound;
	public AudioClip finishSound;
	
	private Checkpoint currentCheckpoint;
	public float damage;
	private float startSens = 0.5f;

	public void startGame () {
		colorChanger = timerText.GetComponent<TweenColor>();
		scaleChanger = timerText.GetComponent<TweenScale>();
		
		penaltyColor = penaltyText.GetComponent<TweenColor>();
		penaltyPosition = penaltyText.GetComponent<TweenPosition>();
		
		timer = 0;
		checkpointsHit = 0;
		// Clearing setUp makes the next movement recount the checkpoints and reopen the start
		// gate.
		checkpointsTotal = 0;
		penalties = 0;
		finished = false;
		startTimer = false;
		setUp = false;

		timerText.enabled = true;
		checkpoints.enabled = true;
		
		arrowUI.gameObject.SetActive(true);
		conesHit.gameObject.SetActive(true);
		
		conesHit.color = Color.white;
		conesHit.text = "0";
	}

	private void Update () {	
		if (startTimer && !finished) {
			timer += Time.deltaTime;
		}

		//Pointer set up
		if (currentCheckpoint != null && startTimer) {	
			arrowLook.LookAt(lookAtObject.position);
			
			arrowUI.eulerAngles = arrowLook.localEulerAngles;
		}

		if (!startTimer) {
			arrowUI.transform.localEulerAngles = Vector3.zero;

		}

		//Time format
		System.TimeSpan t = System.TimeSpan.FromSeconds(timer);
	    // Only minutes are shown and seconds are not padded, so 65.25 seconds shows as 1:5:250.
	    timerText.text = string.Format("{0}:{1}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
		
		//Start the timer
		if (vehicle.velocity.x > startSens || 
		    vehicle.velocity.z > startSens ||
		    vehicle.velocity.x < -startSens || 
		    vehicle.velocity.z < -startSens) {

			// Only horizontal velocity counts, so a speed above 0.5 on x or z starts the run once;
			// vertical falling or settling does not.
			if (!setUp) {
				GameObject[] gos = GameObject.FindGameObjectsWithTag("Checkpoint");

				foreach (GameObject go in gos) {
					checkpointsTotal ++;
				}
	
				startTimer = true;
				GameObject gate = GameObject.Find("StartingPlatform(Clone)");

				startGate = gate.GetComponentInChildren<TriggerRotate>();
				startGate.rotate();
				
				setUp = true;
			}
		}

		//Check for finished level
		if (!finished && checkpointsHit == checkpointsTotal && checkpointsHit > 0) {
			// The final checkpoint stays current, so its cones celebrate; lockWheels also disables
			// the truck controls.
			currentCheckpoint.cone1.celebration.SetActive(true);
			currentCheckpoint.cone2.celebration.SetActive(true);
			
			truckStuff.lockWheels();
				// startTimer is cleared just below, so the finish sound and damage reading happen
				// only on the first finishing frame.
				if (startTimer) {
					audioSource.PlayOneShot(finishSound);
			
					damage = truckStuff.damageScript.amountOfDamage;
				}
			startTimer = false;
			
			//Wait for motion to stop
			if (vehicle.velocity.magnitude < 1.5f) {
				if (vehicle.angularVelocity.magnitude < 1.5f) {
					// Finish runs one second later, and finished stops this block from scheduling
					// it again.
					Invoke("Finish", 1.0f);
					
					finished = true;
				}
			}
		}
		
		//Set up checkpoints
		if (currentCheckpoint == null && startTimer) {
			// With no current target, the tagged checkpoint nearest the vehicle is chosen and its
			// cone lines are turned green.
			float closestDistance = Mathf.Infinity;

			foreach (GameObject go in GameObject.FindGameObjectsWithTag("Checkpoint")) {
				float dist = Vector3.Distance(vehicle.position, go.transform.position);

				if (dist < closestDistance) {
					currentCheckpoint = go.GetComponent<Checkpoint>();
		
					closestDistance = dist;
				}
			}

			lookAtObject = currentCheckpoint.lookAtObject;
			currentCheckpoint.cone1.line.SetColors(Color.green, Color.green);
			currentCheckpoint.cone2.line.SetColors(Color.green, Color.green);
			
			// The sound plays only after a first hit, so picking the opening target is silent.
			if (checkpointsHit > 0) {
				audioSource.PlayOneShot(checkpointSound);
			}
		}

		checkpoints.text = checkpointsHit + "/" + checkpointsTotal;
	}
	
	public void penalty (int type) {
		// Penalties count only while the timer runs: type 0 adds timePenalty seconds, and any
		// other type adds cratePenalty.
		if (startTimer) {
			if (type == 0) {
				timer += timePenalty;

				penaltyText.text = "+" + timePenalty;
			} else {
				timer += cratePenalty;

				penaltyText.text = "+" + cratePenalty;
			}
			
			// Each tween is reset before playing, so repeated penalties restart the flash from the
			// beginning.
			colorChanger.Reset();
			colorChanger.PlayForward();
			scaleChanger.Reset();
			scaleChanger.PlayForward();
			
			penaltyColor.Reset();
			penaltyColor.PlayForward();
			penaltyPosition.Reset();
			penaltyPosition.PlayForward();
			
			penalties ++;
			conesHit.text = penalties.ToString();
			conesHit.color = Color.red;
			
			audioSource.PlayOneShot(penaltySound);
		}
	}

	private void Finish () {
		pauseStuff.levelPopUp();
		
		levelEndStuff.SetActive(true);
		
		// Deactivating this object stops Update, which freezes the timer and the labels.
		gameObject.SetActive(false);
	}
}
