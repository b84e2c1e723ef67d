/*
 * Runs one level's in-game HUD. Start reads PlayerPrefs to set up sound and the gear button,
 * enables the current level's obstacle set, points the arrow at its GetCoal pickup and starts a
 * once-per-second countdown. Static GameConstant fields carry the level flow: LateUpdate reacts
 * once when currentObj reaches 1 by dropping coal and pointing the arrow at the park spot, and
 * once when winner is set by freezing the vehicle, saving stars and unlocking the next level.
 * timeIEnum ends the level on timeout unless gameFinish was already set, and every button reaches
 * OnBtnClick, which dispatches by object name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class VehicleUI : MonoBehaviour
{
	public GameObject CanvasPanel;

	public GameObject currentvehicle;

	public GameObject gearBtn;

	public GameObject front;

	public GameObject backBtn;

	public GameObject playBtn;

	public GameObject pauseBtn;

	public GameObject camChangeBtn;

	public GameObject pauseCollider;

	public GameObject timerTxt;
	private RaycastHit hit;
	public Camera cm;
	private VehicleController vhCtr;
	public UILabel dlog;
	private GameObject firstCam;
	private GameObject secondCam;
	public GameObject music;
	public GameObject soundAcc;
	public GameObject breaksnd;
	public GameObject engineSnd;
	public GameObject crashSnd;
	public GameObject timeOutSnd;
	public GameObject levelUpSnd;
	public GameObject gameFinishSnd;
	public GameObject scrPanel;
	public GameObject crashScr;
	public GameObject winnerScr;
	public GameObject timeOutScr;
	public GameObject homeBtn;
	public GameObject moreGameBtn;
	public GameObject closeBtn;
	public GameObject tryAgainBtn;
	public GameObject NextLvlBtn;
	public GameObject[] obsArr;
	public UILabel lvlTxt;
	public UILabel popUpLvlTxt;
	public ArrowDirection arrowObj;
	public GameObject[] lightArr;
	public Transform rightPivat;
	public Transform leftPivat;
	public GameObject sndOffBtn;
	public GameObject sndOnBtn;
	public GameObject[] coalArr;
	public GameObject topMoreGameBtn;
	private int x;
	private int y;
	private float angle;
	/// <summary>
	/// Set the first time a win is handled, so the LateUpdate win block runs only once per scene.
	/// </summary>
	private bool winSt;
	/// <summary>
	/// Set once the pickup stage begins, so coal falls and the arrow is retargeted a single time.
	/// </summary>
	private bool getCoal;

	private bool mouseIsUp = true;

	/// <summary>
	/// A value of -1 means no finger is held on that control; OnApplicationPause puts the
	/// accelerator and brake ids back to -1.
	/// </summary>
	private int acciFingId = -1;

	private int steerFingId = -1;

	private int brkFingId = -1;

	/// <summary>
	/// Seconds left in the level. Start lowers it by 10 for each level past the first, so level 3
	/// starts at 280; timeIEnum counts it down, and the value left at the win decides the stars.
	/// </summary>
	private int baseTime = 300;

	/// <summary>
	/// Writes this level's star rating into the '|' separated starData string in PlayerPrefs,
	/// copying every other slot back as stored.
	/// </summary>
	private void postStarData(int remTime)
	{
		// With nothing stored, the nine slots stay null and add nothing when joined, so level 2
		// with three stars saves "|3|||||||".
		string[] slots = new string[9];
		string stored = PlayerPrefs.GetString("starData");
		if (stored != string.Empty) {
			slots = stored.Split('|');
			Debug.Log(slots.Length);
		}
		// scale / 3 is integer division. For level 4, scale = 120 and band = 40, so up to 40
		// seconds gives "1", 41 to 80 gives "2" and above 80 gives "3".
		int scale = 150 - (GameConstant.levelNo - 1) * 10;
		int band = scale / 3;
		string stars = string.Empty;
		// Any time up to band, including 0, falls in the first branch, so a call with a positive
		// band always writes at least one star.
		if (band >= remTime) {
			stars = "1";
		} else if (band * 2 >= remTime && band < remTime) {
			stars = "2";
		} else if (band * 2 < remTime) {
			stars = "3";
		}
		string result = string.Empty;
		// Only index levelNo - 1 is replaced, and the slot count comes from the stored string, so
		// a stored string with fewer slots than the level number leaves this level unwritten.
		for (int i = 0; i < slots.Length; i++) {
			if (i == GameConstant.levelNo - 1) {
				result += stars;
			} else {
				result += slots[i];
			}
			// Separators go only between slots, so a later Split returns the same number of slots.
			if (i < slots.Length - 1) {
				result += "|";
			}
		}
		Debug.Log("result" + result);
		PlayerPrefs.SetString("starData", result);
	}

	private void Start()
	{
		// GameConstant statics outlive scene loads, so each level start resets direction,
		// objective stage, win flags and finish state.
		GameConstant.moveDic = 1;
		GameConstant.currentObj = 0;
		// gameMode 1 places the gear button relative to the left pivot; any other value, including
		// an unset key, uses the right pivot.
		if (PlayerPrefs.GetInt("gameMode") == 1) {
			gearBtn.transform.localPosition = new Vector3(leftPivat.localPosition.x + 150f, leftPivat.localPosition.y + 300f, leftPivat.localPosition.z);
		} else {
			gearBtn.transform.localPosition = new Vector3(rightPivat.localPosition.x - 10f, rightPivat.localPosition.y + 600f, rightPivat.localPosition.z);
		}
		GameConstant.winner = false;
		GameConstant.wl1 = false;
		GameConstant.wl2 = false;
		GameConstant.wl3 = false;
		GameConstant.wl4 = false;
		GameConstant.gameFinish = false;
		// Every button shares one handler, which tells them apart by GameObject name.
		UIEventListener.Get(topMoreGameBtn).onClick += OnBtnClick;
		UIEventListener.Get(playBtn).onClick += OnBtnClick;
		UIEventListener.Get(pauseBtn).onClick += OnBtnClick;
		UIEventListener.Get(camChangeBtn).onClick += OnBtnClick;
		UIEventListener.Get(gearBtn).onClick += OnBtnClick;
		UIEventListener.Get(homeBtn).onClick += OnBtnClick;
		UIEventListener.Get(NextLvlBtn).onClick += OnBtnClick;
		UIEventListener.Get(tryAgainBtn).onClick += OnBtnClick;
		UIEventListener.Get(moreGameBtn).onClick += OnBtnClick;
		UIEventListener.Get(sndOnBtn).onClick += OnBtnClick;
		UIEventListener.Get(sndOffBtn).onClick += OnBtnClick;
		UIEventListener.Get(closeBtn).onClick += OnBtnClick;

		if (PlayerPrefs.GetInt("music") == 0) {
			music.GetComponent<AudioSource>().enabled=false;
		} else {
			music.GetComponent<AudioSource>().enabled=true;
		}
		// GetInt returns 0 for a key never saved, so sound starts muted until snd has been stored
		// as 1.
		if (PlayerPrefs.GetInt("snd") == 0) {
			sndOnBtn.SetActive(false);
			sndOffBtn.SetActive(true);
			AudioListener.volume = 0f;
			soundAcc.GetComponent<AudioSource>().enabled=false;
			breaksnd.GetComponent<AudioSource>().enabled=false;
			engineSnd.GetComponent<AudioSource>().enabled=false;
			crashSnd.GetComponent<AudioSource>().enabled=false;
			timeOutSnd.GetComponent<AudioSource>().enabled=false;
			levelUpSnd.GetComponent<AudioSource>().enabled=false;
			gameFinishSnd.GetComponent<AudioSource>().enabled=false;
		} else {
			sndOnBtn.SetActive(true);
			sndOffBtn.SetActive(false);
			AudioListener.volume = 1f;
			soundAcc.GetComponent<AudioSource>().enabled=true;
			breaksnd.GetComponent<AudioSource>().enabled=true;
			engineSnd.GetComponent<AudioSource>().enabled=true;
			crashSnd.GetComponent<AudioSource>().enabled=true;
			timeOutSnd.GetComponent<AudioSource>().enabled=true;
			levelUpSnd.GetComponent<AudioSource>().enabled=true;
			gameFinishSnd.GetComponent<AudioSource>().enabled=true;
		}

		// With snd at 0 the global volume is already 0 here, so nothing is heard.
		engineSnd.GetComponent<AudioSource>().Play();
		GameConstant.finishType = 0;
		// Both cameras are found by path under the vehicle's name; hiding the front one leaves
		// only the back camera able to show at start.
		firstCam = GameObject.Find(currentvehicle.name + "/backCam");
		secondCam = GameObject.Find(currentvehicle.name + "/frontCam");
		secondCam.SetActive(false);
		vhCtr = currentvehicle.GetComponent<VehicleController>();
		
		// levelNo is 1-based: obsArr needs at least levelNo entries, and the level's obstacle set
		// must contain children named GetCoal and park.
		baseTime -= (GameConstant.levelNo - 1) * 10;
		obsArr[GameConstant.levelNo - 1].SetActive(true);
		GameObject pickup = GameObject.Find(obsArr[GameConstant.levelNo - 1].name + "/GetCoal");
		lvlTxt.text = "Level  " + GameConstant.levelNo;
		// The coroutine is started by name, so the string must match the method name exactly.
		StartCoroutine("timeIEnum");

		arrowObj.currentPark(pickup);

	}

	private void OnBtnClick(GameObject obj)
	{
		Debug.Log(obj.name);
		// Names must match the scene objects exactly; a click on any other name does nothing.
		switch(obj.name) {
		case "moregame":
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
			break;
		// Toggles the front indicator and flips moveDic between 1 and -1, showing backBtn while
		// reversing.
		case "garebase":
			if (front.activeSelf) {
				front.SetActive(false);
				GameConstant.moveDic = - 1;
				backBtn.SetActive(true);
			} else {
				front.SetActive(true);
				GameConstant.moveDic = 1;
				backBtn.SetActive(false);
			}
			break;
		case "cameraBtn":
			if (firstCam.activeSelf) {
				firstCam.SetActive(false);
				secondCam.SetActive(true);
			} else {
				firstCam.SetActive(true);
				secondCam.SetActive(false);
			}
			break;
		case "playBtn":
			playBtn.SetActive(false);
			pauseBtn.SetActive(true);
			// WaitForSeconds runs on scaled time, so zero timeScale in pauseBtn also holds the
			// countdown and the coal drops until play resumes.
			Time.timeScale = 1f;
			pauseCollider.SetActive(false);
			// Volume comes back only when sound is on, so a muted game stays silent after
			// unpausing.
			if (PlayerPrefs.GetInt("snd") == 1) {
				AudioListener.volume = 1f;
			}
			break;
		case "pauseBtn":
			playBtn.SetActive(true);
			pauseCollider.SetActive(true);
			pauseBtn.SetActive(false);
			Time.timeScale = 0f;
			if (PlayerPrefs.GetInt("snd") == 1) {
				AudioListener.volume = 0f;
			}
			break;
		// Try again and next load the same scene; after a win below level 9, levelNo has already
		// been incremented, so the loading page gets the next level.
		case "tryAgain":
			StartCoroutine("loadScene", "_Loading_Page");
			break;
		case "nextBtn":
			StartCoroutine("loadScene", "_Loading_Page");
			break;
		case "mainMenu":
			StartCoroutine("loadScene", "menuPage");
			break;
		case "close":
			StartCoroutine("loadScene", "gameScene");
			break;
		// sndOn is the button shown while sound is on, so clicking it mutes and saves snd as 0;
		// sndOff does the reverse.
		case "sndOn":
			sndOnBtn.SetActive(false);
			sndOffBtn.SetActive(true);
			AudioListener.volume = 0f;
			PlayerPrefs.SetInt("snd", 0);
			soundAcc.GetComponent<AudioSource>().enabled=false;
			breaksnd.GetComponent<AudioSource>().enabled=false;
			engineSnd.GetComponent<AudioSource>().enabled=false;
			crashSnd.GetComponent<AudioSource>().enabled=false;
			timeOutSnd.GetComponent<AudioSource>().enabled=false;
			levelUpSnd.GetComponent<AudioSource>().enabled=false;
			gameFinishSnd.GetComponent<AudioSource>().enabled=false;
			break;
		case "sndOff":
			sndOnBtn.SetActive(true);
			sndOffBtn.SetActive(false);
			AudioListener.volume = 1f;
			PlayerPrefs.SetInt("snd", 1);
			soundAcc.GetComponent<AudioSource>().enabled=true;
			breaksnd.GetComponent<AudioSource>().enabled=true;
			engineSnd.GetComponent<AudioSource>().enabled=true;
			crashSnd.GetComponent<AudioSource>().enabled=true;
			timeOutSnd.GetComponent<AudioSource>().enabled=true;
			levelUpSnd.GetComponent<AudioSource>().enabled=true;
			gameFinishSnd.GetComponent<AudioSource>().enabled=true;
			break;
		}
	}

	/// <summary>
	/// pauseCollider stays active for the two seconds the three coal pieces take to appear, one per
	/// second; coalArr needs at least three entries.
	/// </summary>
	private IEnumerator startCoalFalling()
	{
		pauseCollider.SetActive(true);
		coalArr[0].SetActive(true);
		yield return new WaitForSeconds(1f);
		coalArr[1].SetActive(true);
		yield return new WaitForSeconds(1f);
		coalArr[2].SetActive(true);
		pauseCollider.SetActive(false);
	}

	private void LateUpdate()
	{
		// currentObj is set to 1 outside this class; the coal flags are cleared before the drop,
		// and the arrow then points at the level's park child.
		if (GameConstant.currentObj == 1 && !getCoal) {
			GameConstant.cl1 = false;
			GameConstant.cl2 = false;
			GameConstant.cl3 = false;
			GameConstant.cl4 = false;
			getCoal = true;
			StartCoroutine("startCoalFalling");
			GameObject park = GameObject.Find(obsArr[GameConstant.levelNo - 1].name + "/park");
			arrowObj.currentPark(park);
		}
		// The win is detected here rather than where winner is set; making the Rigidbody kinematic
		// freezes the car, and finishType 2 marks a win where a timeout uses 3.
		if (GameConstant.winner && !winSt) {
			winSt = true;
			currentvehicle.GetComponent<Rigidbody>().isKinematic = true;
			GameConstant.gameFinish = true;
			GameConstant.finishType = 2;
			GameConstant.wl1 = false;
			GameConstant.wl2 = false;
			GameConstant.wl3 = false;
			GameConstant.wl4 = false;
			// Stars are saved before levelNo is incremented below, so they land in the slot of the
			// level just finished.
			postStarData(baseTime);
			popUpLvlTxt.text = "Level " + GameConstant.levelNo + " Complete";
			soundAcc.GetComponent<AudioSource>().enabled=false;
			breaksnd.GetComponent<AudioSource>().enabled=false;
			engineSnd.GetComponent<AudioSource>().enabled=false;
			if (GameConstant.levelNo < 9) {
				// Progress moves only when the saved level equals this one, so replaying an
				// earlier level leaves the unlock point unchanged.
				if (PlayerPrefs.GetInt("level") == GameConstant.levelNo) {
					PlayerPrefs.SetInt("level", GameConstant.levelNo + 1);
				}
				levelUpSnd.GetComponent<AudioSource>().Play();
				GameConstant.levelNo++;
				NextLvlBtn.SetActive(true);
				tryAgainBtn.SetActive(false);
				CanvasPanel.SetActive(true);
			} else if (GameConstant.levelNo == 9) {
				gameFinishSnd.GetComponent<AudioSource>().Play();
				GameConstant.levelNo = 1;
			}else{
				levelUpSnd.GetComponent<AudioSource>().Play();
			}
			scrPanel.SetActive(true);
			winnerScr.SetActive(true);
			CanvasPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Each call lowers and shows the timer, waits one second, then starts the next call unless the
	/// game has finished. Level 1 shows 299 at once, reaches 0 after 299 seconds and times out one
	/// second later. If gameFinish becomes true during a wait, the chain stops.
	/// </summary>
	private IEnumerator timeIEnum()
	{
		baseTime--;
		timerTxt.GetComponent<UILabel>().text = baseTime.ToString();
		yield return new WaitForSeconds(1f);
		if (!GameConstant.gameFinish) {
			if (baseTime == 0) {
				soundAcc.GetComponent<AudioSource>().enabled=false;
				breaksnd.GetComponent<AudioSource>().enabled=false;
				engineSnd.GetComponent<AudioSource>().enabled=false;
				timeOutSnd.GetComponent<AudioSource>().Play();
				currentvehicle.GetComponent<Rigidbody>().isKinematic = true;
				GameConstant.gameFinish = true;
				GameConstant.finishType = 3;
				scrPanel.SetActive(true);
				timeOutScr.SetActive(true);
				CanvasPanel.SetActive(true);
			} else {
				StartCoroutine("timeIEnum");
			}
		}
	}

	private IEnumerator loadScene(string loadscene)
	{
        // A full garbage collection runs before the next scene starts loading; the coroutine then
        // waits until the load completes.
        GC.Collect();
		AsyncOperation async = Application.LoadLevelAsync(loadscene);
		yield return async;
	}

	private void OnApplicationPause(bool pause)
	{
		// When the app goes to the background, throttle is zeroed, full brake is applied and the
		// held finger ids are cleared, so no stale input survives the return.
		if (pause) {
			vhCtr.updateVert(0f);
			soundAcc.GetComponent<AudioSource>().Stop();
			acciFingId = -1;
			vhCtr.updateBrake(1);
			soundAcc.GetComponent<AudioSource>().Stop();
			brkFingId = -1;
		}
	}
}
