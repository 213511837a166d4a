/*
 * Plays the engine start clip, then a looping motor clip chosen by the selected truck's engine
 * upgrade, and each frame sets the pitch from the mean wheel spin within the current band of
 * ranges. Moving into a new band, or a change in controlScript.reverse, plays the shift clip.
 * Shift then dips the volume to 0 and back to 1, and ShiftCoolDown limits how often band changes
 * can trigger a shift.
 */
using UnityEngine;

public class MotorSounds : MonoBehaviour {
	public AudioSource sounds,startSoundSource;
	public AudioClip[] startSounds,motorSounds;
	public AudioClip shiftSound;
	public float[] ranges;
	public float pitchStart,pitchRange;
	public float shiftSpeedIn,shiftSpeedOut,shiftCoolDown;
	public Rigidbody[] wheels;
	public CollisionParticles[] wheelCols;
	int toUse;
	int lastRange;
	public GetTruckParts truckParts;
	public TruckControls controlScript;
	float volume = 1;
	bool motorStarted,shift,sDown,canShift=true;
	int lastGear;

	public void Start () {
		toUse = truckParts.upgrades[truckParts.selectTruck].engine;
		wheelCols = new CollisionParticles[4];
		for(int i = 0; i < wheels.Length;i++){
			wheelCols[i] = wheels[i].gameObject.GetComponent<CollisionParticles>();
		}
		startSoundSource.PlayOneShot(startSounds[toUse]);
		Invoke("startMotor",0.5f);
	}
	
	void startMotor(){
		sounds.clip = motorSounds[toUse];
		sounds.Play();
		sounds.loop = true;
		motorStarted = true;
	}

	void Update () {
		if(motorStarted)Motor();
	}
	void Motor(){
		float pitch=1;
		float val=0;
		for(int i = 0; i < wheels.Length; i++){
			val += wheels[i].angularVelocity.magnitude;
		}
		val/=4;
		int i1 = 0;
		// Finds the band that holds val. A val beyond the last boundary leaves i1 at
		// ranges.Length-1, which is pulled back to the last band. With ranges {0, 10, 20} and val
		// 15, i1 is 1 and valRatio is 0.5.
		for(i1 = 0; i1 < ranges.Length-1; i1++){
			if (val >= ranges[i1] && val < ranges[i1+1]){
				break;
			}
		}
		if(i1 > ranges.Length-2)i1 = ranges.Length-2;
		float range = (ranges[i1+1]-ranges[i1]);
		float currVal = (val-ranges[i1]);
		float valRatio = currVal/range;
		pitch = pitchStart + pitchRange * valRatio;

		if(i1 != lastRange && canShift){
			shift = true;
			sDown = true;
			lastRange = i1;
			canShift = false;
			Invoke("ShiftCoolDown",shiftCoolDown);
			sounds.pitch = 0.8f;
			sounds.PlayOneShot(shiftSound);
		}
		if(shift)Shift();
		if(controlScript.reverse != lastGear){
			shift = true;
			sDown = true;
			lastRange = i1;
			canShift = false;
			Invoke("ShiftCoolDown",shiftCoolDown);
			sounds.pitch = 0.8f;
			sounds.PlayOneShot(shiftSound);
			Shift();
			lastGear = controlScript.reverse;
		}
		sounds.pitch = pitch;
		sounds.volume = volume;
	}
	void ShiftCoolDown(){
		canShift = true;
	}
	void Shift(){
		if(sDown){
			volume = Mathf.MoveTowards(volume,0,shiftSpeedIn*Time.deltaTime);
		}
		else{
			volume = Mathf.MoveTowards(volume,1,shiftSpeedOut*Time.deltaTime);
		}
		if(volume==0)sDown = false;
		if(volume==1)shift = false;
	}
}
