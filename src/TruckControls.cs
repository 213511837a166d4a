/*
 * Drives a physics truck. Update turns keyboard or touch input into smoothed throttle (axis1) and
 * steering (axis2) and shows damage smoke and fire. FixedUpdate turns these values into torque on
 * the jointed wheels and the body. StartGame in the pause menu zeroes axis1 and calls setGear, and
 * lockWheels, called at a finish, stops the truck and disables the component.
 */
using UnityEngine;

public class TruckControls : MonoBehaviour {
	
	//Speed and rotation variables. 
	public float Speed;
	public float motorForce;
	public float brakeForce;
	public float maxSteeringAngle;
	public float throttleFlip;
	
	//Brains!!!
	[HideInInspector] public float axis1;
	[HideInInspector] public float axis2;
	private bool PC;
	
	//Assign the wheels you need to control.
	public Rigidbody [] wheels;
	public ConfigurableJoint[] steeringHubs;
	public Transform steeringRod;
	public Transform frontAxle;
	public float steeringRodMove;
	public float suspensionLength;
	
	public GameObject[] buttons;
	public Camera UICam;
	public float baseAnalogSpeed;
	
	public Rigidbody mainRigidbody;
	public float lowerCenterOfMass;
	
	public GameObject touchControls;
	
	[HideInInspector] public int reverse = 1;
	public Transform gearHighlight;
	
	[HideInInspector] public Transform steeringWheel;
	public ImpactMeshDeform damageScript;
	public float damageSmokeThreshold;
	public float fireThreshold;
	public ParticleSystem damageSmoke;
    public GameObject fire;
	[HideInInspector] public bool braking;
	public MotorSounds motorSounds;

	void Start () {
		//Set the rotation speed
		foreach (Rigidbody wheel in wheels) {
			// Caps wheel spin; setGear lowers this cap to 30% in reverse.
			wheel.maxAngularVelocity = Speed;
		}
		
		//Find what platform we are on
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			PC = false;
		} else {
			PC = true;
			
			touchControls.SetActive(false);
		}
		
		// In scene 0 the body is pinned in x and z.
		if (Application.loadedLevel == 0) {
			mainRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
		}
	}
	
	//Takes input and assigns it to variables
	void Update () {
		// braking is cleared each frame and set again by brake, so FixedUpdate sees it only while
		// the brake is held.
		braking = false;
		
		//Vehicle damage effects
		if (damageScript.amountOfDamage > damageSmokeThreshold && !damageSmoke.isPlaying) {
			damageSmoke.Play();
		}
		
		else if (damageSmoke.isPlaying && damageScript.amountOfDamage < damageSmokeThreshold) {
			damageSmoke.Stop();
			damageSmoke.Clear();
		}
		
		// Above fireThreshold the engine is cut every frame and the motor sound is muted; at
		// exactly a threshold neither branch runs, so the effect keeps its state.
		if (damageScript.amountOfDamage > fireThreshold) {
			if (!fire.activeSelf) {
				fire.SetActive(true);
				fire.GetComponent<ParticleSystem>().Play();
				
				motorSounds.sounds.enabled = false;
			}
			
			axis1 = 0;
		} else if (damageScript.amountOfDamage < fireThreshold && fire.activeSelf) {
			fire.SetActive(false);
			
			motorSounds.sounds.enabled = true;
			motorSounds.sounds.Play();
		}
		
		// Steering response falls with speed: with baseAnalogSpeed 5 at 20 m/s it is 5 - 5 * 0.5 =
		// 2.5, and at 40 m/s it is 0.
		float lerpSpeed = baseAnalogSpeed - baseAnalogSpeed * (mainRigidbody.velocity.magnitude / 40);
		
		//Slowdown mode
		if (Input.GetKeyDown("space")) {
			Time.timeScale = 0.3f;
		} else if (Input.GetKeyUp("space")) {
			Time.timeScale = 1;
		}
		
		//PC Keyboard controls
		if (PC) {
			if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
				// reverse is 1 or -1, so the same key drives forward or backward.
				throttle(reverse, baseAnalogSpeed);
			} else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
				brake();
			} else {
				throttle(0, baseAnalogSpeed);
			}
			
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
				steering(-1, lerpSpeed);
			} else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
				steering(1, lerpSpeed);
			} else {
				steering(0, lerpSpeed);
				
			}
			
			if (Input.GetKeyDown(KeyCode.R)) {
				setGear();
			}
		}
		//Android/iOS on-screen control checking
		else {
			int touchThrottle = 0;
			int touchSteering = 0;
			
			// Each touch is ray-cast: buttons 0 and 1 throttle and brake, and 2 and 3 steer +1 and
			// -1. Later touches overwrite earlier ones.
			for (int i = 0; i < Input.touchCount; i++) {
				Ray ray = UICam.ScreenPointToRay(Input.GetTouch(i).position);
		        RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit, 20)) {
					// The gear button reacts only to a touch's Began phase, so holding it flips
					// the gear once.
					if (Input.GetTouch(i).phase == TouchPhase.Began && hit.collider.gameObject == buttons[4]) {
                    	setGear();
                	}
					
					if (hit.collider.gameObject == buttons[0]) {
						touchThrottle = reverse;
					} else if (hit.collider.gameObject == buttons[1]) {
						brake();
					}
					
					if (hit.collider.gameObject == buttons[2]) {
						touchSteering = 1;
					} else if (hit.collider.gameObject == buttons[3]) {
						touchSteering = -1;
					}
				}
			}
			
			throttle(touchThrottle, baseAnalogSpeed);
			steering(touchSteering, lerpSpeed);
		}
		
		//Rotate the steering hubs the amount of hard left and hard right
		foreach (ConfigurableJoint hub in steeringHubs) {
			// axis2 can reach 1.1, so the hubs may turn about 10% beyond maxSteeringAngle.
			hub.targetRotation = Quaternion.Euler(new Vector3(maxSteeringAngle * -axis2, 0, 0));
		}
		
		//UI steering wheel rotation
		if (steeringWheel) {
			steeringWheel.localEulerAngles = new Vector3(0, 270 * axis2, 0);
		}
	}
	
	//Set the speed variable
	private void throttle (float speed, float analogSpeed) {
		// The target is 1.1 times the input, so the axis can pass 1, and zero while the truck burns.
		// Example: with deltaTime 0.016 and analogSpeed 5, each frame closes 8% of the gap.
		axis1 = Mathf.Lerp(axis1, damageScript.amountOfDamage > fireThreshold ? 0 : 1.1f * speed, Time.deltaTime * analogSpeed);
	}
	
	//Set the steering variable
	private void steering (float speed, float analogSpeed) {
		axis2 = Mathf.Lerp(axis2, 1.1f * speed, Time.deltaTime * analogSpeed);
	}
	
	private void FixedUpdate () {
		// Positive throttle also pitches the body by throttleFlip * axis1; braking pitches it the
		// other way at full throttleFlip.
		if (axis1 > 0) {
			mainRigidbody.AddRelativeTorque(Vector3.right * (throttleFlip * axis1));
		}else if (braking) {
			mainRigidbody.AddRelativeTorque(Vector3.right * -throttleFlip);
		
			foreach (Rigidbody r in wheels) {
				if (r.gameObject.GetComponent<ConfigurableJoint>()) {
					Vector3 velocity = mainRigidbody.transform.InverseTransformDirection(r.angularVelocity);
					float wheelSpinSpeed = velocity.x;
					
					float currentBrakeForce = brakeForce;
					
					// While local x spin is between -5 and 5, the brake torque uses five times
					// brakeForce.
					if (wheelSpinSpeed < 5 && wheelSpinSpeed > -5) {
						currentBrakeForce = brakeForce * 5;
					}
						
					r.AddRelativeTorque(Vector3.right * (currentBrakeForce * wheelSpinSpeed));
				}
			}
		}
		
		// Drive torque runs unless the truck is braking with zero throttle. Reverse scales it by
		// 0.6, so motorForce 100 at axis1 -1.1 gives -66.
		if (axis1 != 0 || !braking) 
		{
			float reverseSlow = 1;
			
			if (reverse == -1) {
				reverseSlow = 0.6f;
			}
			
			foreach(Rigidbody r in wheels)
			{
				if (r.gameObject.GetComponent<ConfigurableJoint>()) {
					r.AddRelativeTorque(Vector3.right * (motorForce * axis1 * reverseSlow));
				}
			}
		}
	}
	
	private void brake () {
		// Zeroing axis1 at once keeps drive torque off while braking.
		axis1 = 0;
		braking = true;
	}
	
	public void lockWheels () {
		axis1 = 0;
		
		foreach (Rigidbody r in wheels) {
			if (r.gameObject.GetComponent<ConfigurableJoint>()) {
				Vector3 velocity = mainRigidbody.transform.InverseTransformDirection(r.angularVelocity);
				float wheelSpinSpeed = velocity.x;
				
				r.AddRelativeTorque(Vector3.right * (brakeForce * wheelSpinSpeed));
			}
		}
		
		// Disabling the component stops Update and FixedUpdate, so no further input or drive
		// torque follows.
		this.enabled = false;
	}
	
	public void updateCenterOfMass () {
		// Each call shifts the centre of mass back by lowerCenterOfMass again, so repeated calls
		// add up.
		mainRigidbody.centerOfMass -= Vector3.forward * lowerCenterOfMass;
	}
	
	public void setGear () {
		reverse *= -1;
		
		// The gear highlight sits at y 1.5 for forward and -1.5 for reverse.
		gearHighlight.localPosition = Vector3.up * (reverse * 1.5f);
		
		if (reverse == -1) {
			foreach (Rigidbody r in wheels) {
				r.maxAngularVelocity = Speed * 0.3f;
			}
		} else {
			foreach (Rigidbody r in wheels) {
				r.maxAngularVelocity = Speed;
			}
		}
	}
}
