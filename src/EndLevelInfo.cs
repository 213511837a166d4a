/*
 * Runs the level-complete screen. On enable it hides in-level controls, shows the finish time,
 * uploads the time if it beats the stored best, and starts calculateEarnings. calculateEarnings
 * reveals the base, bonus and damage amounts in timed steps. Each step goes through updateMoney,
 * which shows the running total and the latest change. At the end it saves the final amount into
 * the Money preference and calls Finish. Finish sets finished, which gates Update's handling of
 * clicks on the continue, restart, replay, upgrade and garage buttons.
 */
using UnityEngine;
using System.Collections;

public class EndLevelInfo : MonoBehaviour {


	public LevelStuff levelStuffScript;
	public LevelSelection levelSelectScript;
	public ImpactMeshDeform truckDamage;
	
	public UILabel time;
	public UILabel timePenalty;
	public UILabel money;
	public UILabel moneyPenalty;
	public UILabel title;
	
	public UILabel damageCash;
	public UILabel bonusCash;
	public UILabel baseCash;
	public GameObject continueButton;
	public GameObject restartButton;
	public GameObject backButton;
	public GameObject pauseButton;
	public GameObject garageButton;
	public GameObject leaderBoardCover;
	public GameObject listParent;
	public GameObject snowFlake;
	public GameObject scrollBar;
	public GameObject everyPlayButton;
	public GameObject everyPlayMenu;
	public GameObject everyPlayClose;
	
	public GameObject replayMessage;
	
	public Camera UICam;
	private bool finished;
	public OnlineScoreHandler onlineScores;
	public GetTruckParts truckParts;
	public GameObject goldGearBonusIcon;
	public GameObject damageIcon;

	
	void OnEnable(){

		
		backButton.SetActive(false);
		pauseButton.SetActive(false);
		title.text = "Level Complete!";
		updateTime();
		
		submitScore();

		levelSelectScript.levelEnded = true;
		
		listParent.SetActive(false);
		
		snowFlake.SetActive(false);
		scrollBar.SetActive(false);
		
		// Random.Range with integers excludes the upper bound, so rand is 0 or 1 and the replay
		// message is hidden about half the time.
		int rand = Random.Range(0, 2);
		
		if(rand == 1)
		replayMessage.SetActive(false);
	}


	void submitScore(){
		
		float tim = levelStuffScript.timer;
		

		
		// The best time is stored per level under the level name plus "Time"; a stored 0 counts as
		// no record, so any time is uploaded.
		float leaderTime = PlayerPrefs.GetFloat(levelSelectScript.levelName + "Time");
		
		if(tim < leaderTime || leaderTime == 0){
			string user = PlayerPrefs.GetString("UserName");
			string levelName = levelSelectScript.levelName;
		StartCoroutine(onlineScores.UploadScore(user, levelName, tim, truckParts.truckStats.manufacturer + " " + truckParts.truckStats.name));
		}
		
		
		
		
	}
	

	void updateTime(){
		

		System.TimeSpan t = System.TimeSpan.FromSeconds(levelStuffScript.timer);
		// Only the minutes component is shown, so hours are dropped, and seconds are not padded:
		// 65.05 seconds shows as "1:5:050".
		time.text = string.Format("{0}:{1}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
		time.GetComponent<TweenScale>().PlayForward();
		endLevelSounds.PlayOneShot(popIn);
		
		StartCoroutine("calculateEarnings");

		
	}
	
	void updateMoney(int cash, int change){
		

		// The label adds the running cash to the saved Money, because Money is only written once
		// calculateEarnings ends.
		money.text = string.Empty + (PlayerPrefs.GetInt("Money") + cash);
		money.GetComponent<TweenScale>().PlayForward();
		
		// A change of zero is shown in red.
		if(change > 0){
			moneyPenalty.text = string.Empty + change;
			moneyPenalty.color = Color.green;
		}else{
			moneyPenalty.text = string.Empty + change;
			moneyPenalty.color = Color.red;
		}
		moneyPenalty.GetComponent<TweenScale>().Reset();
		moneyPenalty.GetComponent<TweenScale>().PlayForward();
		endLevelSounds.PlayOneShot(popIn);
		
	}
	
	void Finish(){

		levelSelectScript.updateScore();
		finished = true;
		leaderBoardCover.SetActive(false);
		
		
		
		// This counter grows by one on each completion; the upgrade prompt appears once it exceeds
		// 5 while Money is above 1000, and the counter is then reset.
		PlayerPrefs.SetInt("upgradeScreen", PlayerPrefs.GetInt("upgradeScreen") + 1);
		if(PlayerPrefs.GetInt("Money") > 1000 && PlayerPrefs.GetInt("upgradeScreen") > 5){
		purchaseUpgradesMenu.SetActive(true);
			PlayerPrefs.SetInt("upgradeScreen", 0);
		}

		
	}

	void updateAll(){
		updateTime();

		StartCoroutine("calculateEarnings");
	}

	public AudioSource endLevelSounds;
	public AudioClip popIn;
	public AudioClip cashSound;
	
	public GameObject purchaseUpgradesMenu;
	public GameObject upgradeYes;
	public GameObject upgradeNo;
	
	IEnumerator calculateEarnings(){
		yield return new WaitForSeconds(1);
		int cash = 0;
		
		// A timeScore of zero selects winCash; otherwise winAgainCash is used.
		if(levelSelectScript.timeScore == 0){
			cash+= levelStuffScript.winCash;
		}else{
			cash+=levelStuffScript.winAgainCash;
		}
		baseCash.text = "+" + cash;
		int change = cash;
		updateMoney(cash, change);
		
		yield return new WaitForSeconds(0.8f);
		
		// With winCash 100 and goldCashBonus 2, no penalties and a zero timeScore add 250, no
		// penalties alone add 200, and any penalty adds 0, which shows in red.
		if(levelStuffScript.penalties == 0 && levelSelectScript.timeScore == 0){
			cash += Mathf.RoundToInt(levelStuffScript.winCash * 1.25f * levelStuffScript.goldCashBonus);
		}else if(levelStuffScript.penalties == 0){
			cash += Mathf.RoundToInt(levelStuffScript.winCash * levelStuffScript.goldCashBonus);
		}
		bonusCash.text = "+" + (cash - change);
		if(cash - change == 0){
 			bonusCash.color = Color.red;
		}
		updateMoney(cash, cash - change);
		change = cash;
		
		yield return new WaitForSeconds(1);
		
		
		// Damage 50 with damageCashReduction 2 subtracts 100. The clamp keeps cash between 0 and
		// 1000000, so the displayed deduction can be smaller than the computed reduction.
		cash-= (Mathf.RoundToInt(levelStuffScript.damage * levelStuffScript.damageCashReduction));
		cash = Mathf.Clamp(cash, 0, 1000000);
		damageCash.text = "-" + Mathf.Abs(cash - change) ;
		updateMoney(cash, cash - change);

		// The earnings are saved here, after the last updateMoney, so the label and the saved
		// value agree.
		int currentMoney = PlayerPrefs.GetInt("Money");
		PlayerPrefs.SetInt("Money", currentMoney + cash);
		
		
		yield return new WaitForSeconds(0.5f);
		
		
		endLevelSounds.PlayOneShot(cashSound);
		
		if(cash > 0){
			money.color = Color.green;
		}else{
		money.color = Color.red;
		}
		
		yield return new WaitForSeconds(1);
		
		Finish();

	}

	void Update () {


		// Button clicks are handled only after Finish has set finished.
		if(finished && Input.GetMouseButtonUp(0)){
			
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 100)){
				if(hit.collider.gameObject == continueButton){
					title.text = "Select Level";
				levelSelectScript.advanceLevelSelection();
					levelSelectScript.advanced = true;
					listParent.SetActive(true);
					if(PlayerPrefs.GetInt("SnowMode") == 1){
						snowFlake.SetActive(true);
					}
					scrollBar.SetActive(true);
					this.gameObject.SetActive(false);
				}else if(hit.collider.gameObject == restartButton){
					// Reloads the current scene.
					Application.LoadLevel(Application.loadedLevel);
				}else if(hit.collider.gameObject == everyPlayButton){
                    if(PlayerPrefs.GetInt("DontUseEveryPlay") == 0){
                        Everyplay.PlayLastRecording();
                    }else{
					everyPlayMenu.SetActive(true);
                    }
				}else if(hit.collider.gameObject == everyPlayClose){
					everyPlayMenu.SetActive(false);
				}else if(hit.collider.gameObject == upgradeNo){
					purchaseUpgradesMenu.SetActive(false);
				}else if(hit.collider.gameObject == garageButton || hit.collider.gameObject == upgradeYes){

					// CurrentLevel advances unless it is already the last index; GarageMode is
					// then set and scene 1 is loaded.
					if(PlayerPrefs.GetInt("CurrentLevel") < levelSelectScript.levels.Length - 1){
						PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
					}
					PlayerPrefs.SetInt("GarageMode", 1);
					Application.LoadLevel(1);
					
				
				}
			}
		}
		
	}
	
	
}
