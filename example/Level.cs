/*
 * Builds a scene of named objects and wires them into the fields of VehicleUI, VehicleController
 * and rotateSteer, then drives it through PlayerLoop frames of a fixed length. Setting has to run
 * before the constructor, because the level number is captured when the object is built. Run turns
 * one text command into a SendMessage call on the object that handles it and then advances one
 * frame. Status reads back labels, shown objects, engine statics and prefs as one line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part for one level: lays out the scene as the scene file would, with the names
/// that the scripts find and dispatch on, runs its frames and hands the player's input to the scripts.
/// </summary>
public class Level
{
	/// <summary>
	/// Every frame advances the loop by this unscaled length, and wait converts seconds with it:
	/// wait 1.5 gives 90 frames.
	/// </summary>
	public const float Frame = 1f / 60f;
	public readonly VehicleUI ui;
	public readonly VehicleController vehicle;
	public readonly rotateSteer wheel;
	/// <summary>
	/// The level is read once, at construction, so a later change to GameConstant.levelNo does not
	/// change which obs group enter searches.
	/// </summary>
	private readonly int levelNo = GameConstant.levelNo;
	/// <summary>
	/// Status prints these objects in the order they were added.
	/// </summary>
	private readonly List<GameObject> listed = new List<GameObject>();

	public Level()
	{
		GameObject truck = Make("truck");
		truck.AddComponent<Rigidbody>();
		vehicle = truck.AddComponent<VehicleController>();
		vehicle.frontWheels = new[] { Make("wheelFL", truck).AddComponent<WheelCollider>(), Make("wheelFR", truck).AddComponent<WheelCollider>() };
		vehicle.rearWheels = new[] { Make("wheelRL", truck).AddComponent<WheelCollider>(), Make("wheelRR", truck).AddComponent<WheelCollider>() };
		// Both cameras start active under the truck, so a path such as "truck/backCam" reaches
		// them through their parent.
		Listed("backCam", true, truck).AddComponent<Camera>();
		Listed("frontCam", true, truck).AddComponent<Camera>();
		ui = Make("VehicleUI").AddComponent<VehicleUI>();
		ui.currentvehicle = truck;
		ui.obsArr = new GameObject[9];
		// Slot i holds obs(i+1), which matches the 1-based level number. Every group starts
		// hidden, so its triggers cannot be found until the group is shown.
		for (int i = 0; i < 9; i++) {
			ui.obsArr[i] = Make("obs" + (i + 1), null, false);
			// Each group's triggers sit at their own positions, so the arrow's heading differs by
			// level. For i = 3 (obs4), GetCoal is at (70, 0, 80).
			Make("GetCoal", ui.obsArr[i]).AddComponent<Collider>().transform.position = new Vector3(40f + i * 10f, 0f, 80f);
			Make("park", ui.obsArr[i]).AddComponent<Collider>().transform.position = new Vector3(-60f, 0f, 120f + i * 10f);
		}
		ui.coalArr = new[] { Listed("coal1", false), Listed("coal2", false), Listed("coal3", false) };
		ui.arrowObj = Make("arrow").AddComponent<ArrowDirection>();
		wheel = Make("steeringWheel").AddComponent<rotateSteer>();
		// This position is the centre the wheel's touches are measured from, since the ui camera's
		// projection returns positions unchanged.
		wheel.transform.position = new Vector3(200f, 150f, 0f);
		wheel.camera = Make("uiCamera").AddComponent<Camera>();
		wheel.vhCont = vehicle;
		ui.lvlTxt = Make("lvlTxt").AddComponent<UILabel>();
		// The timer is kept as an object, and its label is read back through GetComponent.
		ui.timerTxt = Make("timerTxt");
		ui.timerTxt.AddComponent<UILabel>();
		ui.music = Sound("music");
		ui.soundAcc = Sound("soundAcc");
		ui.breaksnd = Sound("breaksnd");
		ui.engineSnd = Sound("engineSnd");
		ui.crashSnd = Sound("crashSnd");
		ui.timeOutSnd = Sound("timeOutSnd");
		ui.levelUpSnd = Sound("levelUpSnd");
		ui.gameFinishSnd = Sound("gameFinishSnd");
		ui.leftPivat = Make("leftPivat").transform;
		ui.leftPivat.localPosition = new Vector3(-400f, -300f, 0f);
		ui.rightPivat = Make("rightPivat").transform;
		ui.rightPivat.localPosition = new Vector3(400f, -300f, 0f);
		// The same name is used again under scrPanel. Find returns the first active match in
		// creation order, so while this button is shown it is the one a click reaches.
		ui.topMoreGameBtn = Listed("moregame");
		ui.gearBtn = Listed("garebase");
		ui.front = Listed("front");
		ui.backBtn = Listed("backBtn", false);
		ui.camChangeBtn = Listed("cameraBtn");
		ui.playBtn = Listed("playBtn", false);
		ui.pauseBtn = Listed("pauseBtn");
		ui.sndOnBtn = Listed("sndOn");
		ui.sndOffBtn = Listed("sndOff");
		ui.pauseCollider = Listed("pauseCollider", false);
		ui.CanvasPanel = Listed("CanvasPanel", false);
		ui.crashScr = Listed("crashScr", false);
		ui.winnerScr = Listed("winnerScr", false);
		ui.timeOutScr = Listed("timeOutScr", false);
		ui.scrPanel = Listed("scrPanel", false);
		// scrPanel starts hidden, so its children cannot be found until it is shown, even though
		// they are active themselves.
		ui.popUpLvlTxt = Make("popUpLvlTxt", ui.scrPanel).AddComponent<UILabel>();
		ui.homeBtn = Listed("mainMenu", true, ui.scrPanel);
		ui.tryAgainBtn = Listed("tryAgain", true, ui.scrPanel);
		ui.NextLvlBtn = Listed("nextBtn", false, ui.scrPanel);
		ui.moreGameBtn = Listed("moregame", true, ui.scrPanel);
		ui.closeBtn = Listed("close", true, ui.scrPanel);
		// One frame runs Start on every active behaviour before the first command. Behaviours
		// under hidden objects start later, in the first frame after they are shown.
		PlayerLoop.Frame(Frame);
	}

	/// <summary>
	/// A start argument: LEVEL, put in GameConstant.levelNo as the loading page would, or KEY=VALUE,
	/// a pref as the menu would have saved it (starData as a string, the others as ints).
	/// </summary>
	public static void Setting(string arg)
	{
		// No '=' means a level number: "4" sets level 4. A second '=' would cut the value there,
		// and int.Parse throws on a value that is not a number.
		string[] pair = arg.Split('=');
		if (pair.Length == 1) {
			GameConstant.levelNo = int.Parse(arg);
		} else if (pair[0] == "starData") {
			// starData stays a string, and every other key is stored as an int: "snd=0" becomes
			// SetInt("snd", 0).
			PlayerPrefs.SetString(pair[0], pair[1]);
		} else {
			PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
		}
	}

	private static GameObject Make(string name, GameObject parent = null, bool shown = true)
	{
		// The GameObject constructor adds the object to the scene, so creation order is the order
		// Find searches.
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent?.transform;
		gameObject.SetActive(shown);
		return gameObject;
	}

	/// <summary>
	/// An object whose name the status line shows while it is shown.
	/// </summary>
	private GameObject Listed(string name, bool shown = true, GameObject parent = null)
	{
		GameObject gameObject = Make(name, parent, shown);
		listed.Add(gameObject);
		return gameObject;
	}

	private static GameObject Sound(string name)
	{
		GameObject gameObject = Make(name);
		gameObject.AddComponent<AudioSource>();
		return gameObject;
	}

	/// <summary>
	/// One command of the player's: click NAME, wait SECONDS, press X Y, drag X Y, release,
	/// enter NAME, background or foreground. All but wait are followed by one frame.
	/// </summary>
	public void Run(string command)
	{
		// Empty entries are dropped, so extra spaces are harmless. A blank line would fail on
		// words[0], which is why the start skips blank lines.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Only press X Y and drag X Y carry three words. Any other command keeps the last touch,
		// so a bare drag has a delta of zero.
		Vector2 touch = words.Length == 3 ? new Vector2(Number(words[1]), Number(words[2])) : UICamera.lastTouchPosition;
		GameObject target = null;
		switch (words[0]) {
		case "click":
			target = GameObject.Find(words[1]);
			target?.SendMessage("OnClick");
			break;
		case "wait":
			// With timeScale at 0 the frames still run but add no time, which is how a pause holds
			// the clock. wait returns without the extra frame the other commands get.
			for (int i = Mathf.RoundToInt(Number(words[1]) / Frame); i > 0; i--) {
				PlayerLoop.Frame(Frame);
			}
			return;
		case "press":
			// The touch is stored before OnPress is sent, so the position is in place when the
			// message arrives.
			UICamera.lastTouchPosition = touch;
			target = wheel.gameObject;
			target.SendMessage("OnPress", true);
			break;
		case "drag":
			// Press 200 250 then drag 300 150 gives a delta of (100, -100) and leaves the last
			// touch at (300, 150).
			Vector2 delta = new Vector2(touch.x - UICamera.lastTouchPosition.x, touch.y - UICamera.lastTouchPosition.y);
			UICamera.lastTouchPosition = touch;
			target = wheel.gameObject;
			target.SendMessage("OnDrag", delta);
			break;
		case "release":
			target = wheel.gameObject;
			target.SendMessage("OnPress", false);
			break;
		case "enter":
			// Find matches only active objects, so only the shown level's trigger is found.
			// VehicleController dispatches on the collider's name.
			target = GameObject.Find("obs" + levelNo + "/" + words[1]);
			if (target != null) {
				vehicle.gameObject.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
			}
			break;
		case "background":
		case "foreground":
			target = ui.gameObject;
			target.SendMessage("OnApplicationPause", words[0] == "background");
			break;
		}
		// An unknown verb, or a click on a hidden or missing object, prints this line and advances
		// no frame.
		if (target == null) {
			Console.WriteLine("no shown object answers: " + command);
			return;
		}
		PlayerLoop.Frame(Frame);
	}

	/// <summary>
	/// Invariant culture, so "1.5" parses the same whatever the machine's locale.
	/// </summary>
	private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// One line of what the screen and the engine hold.
	/// </summary>
	public string Status()
	{
		return FormattableString.Invariant($"[{ui.lvlTxt.text}] timer {ui.timerTxt.GetComponent<UILabel>().text} [{ui.popUpLvlTxt.text}] shown: {string.Join(" ", listed.Where(o => o.activeInHierarchy).Select(o => o.name))} | timeScale {Time.timeScale} volume {AudioListener.volume} moveDic {GameConstant.moveDic} | wheel {wheel.transform.rotation.eulerAngles.z:0.#} steer {vehicle.frontWheels[0].steerAngle:0.##} motor {vehicle.rearWheels[0].motorTorque:0.#} brake {vehicle.rearWheels[0].brakeTorque:0.#} | arrow {ui.arrowObj.transform.rotation.eulerAngles.y:0.#} | snd {PlayerPrefs.GetInt("snd")} level {PlayerPrefs.GetInt("level")} starData \"{PlayerPrefs.GetString("starData")}\"");
	}
}
