/*
 * Exercises the level through Level's commands and asserts on shown objects, labels, prefs and
 * GameConstant statics. Every test begins with Start, which resets the engine's static state and
 * the level number, captures console output, applies the start arguments and builds a new Level.
 * Win enters GetCoal and then park inside the obs group of the level number captured at
 * construction. Heading recomputes the yaw that LookAt gives from the origin, so arrow checks
 * compare against each trigger's position.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the level through the start's scene and commands: one test a job, then the rules that the
/// jobs rest on. Each test starts a new scene with cleared prefs and static state.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// Replaced on every Start, so printed effects (sound, level loads, URLs) belong only to the
	/// current test.
	/// </summary>
	private StringWriter output;

	private Level Start(params string[] settings)
	{
		// The scene is cleared first, so objects from an earlier test cannot answer Find.
		PlayerLoop.Clear();
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		// A win changes the static level number, and statics outlive a test, so it is reset here.
		GameConstant.levelNo = 1;
		Console.SetOut(output = new StringWriter());
		foreach (string setting in settings) {
			Level.Setting(setting);
		}
		// The Level is built after the settings, because it captures the level number when
		// constructed.
		return new Level();
	}

	private static void Win(Level level)
	{
		level.Run("enter GetCoal");
		level.Run("enter park");
	}

	/// <summary>
	/// Find sees only objects active in the hierarchy, so a shown child under a hidden parent
	/// counts as not shown.
	/// </summary>
	private static bool Shown(string name) => GameObject.Find(name) != null;

	private static string Timer(Level level) => level.ui.timerTxt.GetComponent<UILabel>().text;

	/// <summary>
	/// Euler angles wrap into [0, 360), so a quarter-turn clockwise reads 270.
	/// </summary>
	private static float WheelAngle(Level level) => level.wheel.transform.rotation.eulerAngles.z;

	/// <summary>
	/// The arrow's heading (it stands at the origin) and the heading from the origin to a trigger.
	/// </summary>
	private static float Arrow(Level level) => level.ui.arrowObj.transform.rotation.eulerAngles.y;

	/// <summary>
	/// This uses the same yaw formula as LookAt, with the arrow at the origin. obs4's GetCoal at
	/// (70, 0, 80) gives atan2(70, 80) ≈ 41.19.
	/// </summary>
	private static float Heading(string trigger)
	{
		Vector3 position = GameObject.Find(trigger).transform.position;
		return (float)((Math.Atan2(position.x, position.z) * 180 / Math.PI + 360) % 360);
	}

	[Fact]
	public void LevelStartsWithItsTimeObstaclesArrowAndSavedSettings()
	{
		// The expected timers at levels 1, 2 and 4 (299, 289 and 269) step down by 10 per level.
		Level level = Start("4", "gameMode=1", "snd=0");
		Assert.Equal("Level  4", level.ui.lvlTxt.text);
		Assert.Equal("269", Timer(level));
		// Index 3 is obs4, and it is the only group shown.
		Assert.Equal(new[] { 3 }, Enumerable.Range(0, 9).Where(i => level.ui.obsArr[i].activeSelf));
		Assert.True(Shown("truck/backCam") && !Shown("truck/frontCam"));
		Assert.Equal(Heading("obs4/GetCoal"), Arrow(level), 2);
		// leftPivat sits at x = -400, so the gear button is expected at x = -250.
		Assert.Equal(level.ui.leftPivat.localPosition.x + 150f, level.ui.gearBtn.transform.localPosition.x);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(Shown("sndOff") && !Shown("sndOn"));
	}

	[Fact]
	public void TimeRunningOutShowsTheTimeOutAndFreezesTheVehicle()
	{
		Level level = Start("9");
		// Level 9 would start at 219 by the same 10-per-level steps, so 218 s is not yet out and 3
		// more seconds cross zero.
		level.Run("wait 218");
		Assert.False(Shown("timeOutScr"));
		level.Run("wait 3");
		Assert.True(Shown("timeOutScr"));
		Assert.Equal("0", Timer(level));
		Assert.Equal(3, GameConstant.finishType);
		Assert.True(level.vehicle.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void GearButtonFlipsTheDirectionOfTheDrive()
	{
		Level level = Start();
		// The throttle is set before the click, so FixedUpdate in the click's frame applies the
		// new gear: 1 × -1 × 1500 gives -1500.
		level.vehicle.updateVert(1f);
		level.Run("click garebase");
		Assert.Equal(-1, GameConstant.moveDic);
		Assert.True(Shown("backBtn") && !Shown("front"));
		Assert.True(level.vehicle.rearWheels[0].motorTorque < 0f);
		level.Run("click garebase");
		Assert.True(Shown("front") && !Shown("backBtn"));
		Assert.True(level.vehicle.rearWheels[0].motorTorque > 0f);
	}

	[Fact]
	public void CameraButtonSwapsTheCameras()
	{
		Level level = Start();
		level.Run("click cameraBtn");
		Assert.True(Shown("truck/frontCam") && !Shown("truck/backCam"));
		level.Run("click cameraBtn");
		Assert.True(Shown("truck/backCam") && !Shown("truck/frontCam"));
	}

	[Fact]
	public void PauseHoldsTheCountdownUntilPlay()
	{
		Level level = Start("snd=1");
		level.Run("click pauseBtn");
		Assert.True(Time.timeScale == 0f && AudioListener.volume == 0f);
		Assert.True(Shown("pauseCollider") && Shown("playBtn"));
		// 180 frames pass while the clock is held, so the timer stays at 299.
		level.Run("wait 3");
		Assert.Equal("299", Timer(level));
		level.Run("click playBtn");
		level.Run("wait 1");
		Assert.True(Time.timeScale == 1f && AudioListener.volume == 1f);
		Assert.False(Shown("pauseCollider"));
		Assert.Equal("298", Timer(level));
	}

	[Fact]
	public void SoundButtonsMuteAndSaveTheSetting()
	{
		Level level = Start("snd=1");
		level.Run("click sndOn");
		Assert.True(AudioListener.volume == 0f && PlayerPrefs.GetInt("snd") == 0 && Shown("sndOff"));
		Assert.False(level.ui.engineSnd.GetComponent<AudioSource>().enabled);
		level.Run("click sndOff");
		Assert.True(AudioListener.volume == 1f && PlayerPrefs.GetInt("snd") == 1 && Shown("sndOn"));
		Assert.True(level.ui.engineSnd.GetComponent<AudioSource>().enabled);
	}

	[Theory]
	[InlineData("tryAgain", "load level _Loading_Page")]
	[InlineData("nextBtn", "load level _Loading_Page")]
	[InlineData("mainMenu", "load level menuPage")]
	[InlineData("close", "load level gameScene")]
	[InlineData("moregame", "open URL https://play.google.com/store/apps/developer?id=Sample+Studio")]
	public void PopUpButtonsLoadTheirLevels(string button, string effect)
	{
		Level level = Start();
		// The popup is shown directly, with no win needed to show nextBtn.
		level.ui.scrPanel.SetActive(true);
		level.ui.NextLvlBtn.SetActive(true);
		level.Run("click " + button);
		Assert.Contains(effect, output.ToString());
	}

	[Fact]
	public void PickupDropsTheCoalAndTurnsTheArrowToPark()
	{
		Level level = Start();
		// One frame follows the trigger, so the first coal and the pause collider are shown
		// already.
		level.Run("enter GetCoal");
		Assert.True(Shown("coal1") && !Shown("coal2") && Shown("pauseCollider"));
		level.Run("wait 1.5");
		Assert.True(Shown("coal2") && !Shown("coal3"));
		// obs1's park at (-60, 0, 120) gives atan2(-60, 120) = -26.57, which is 333.43 after
		// wrapping.
		Assert.Equal(Heading("obs1/park"), Arrow(level), 2);
		level.Run("wait 1");
		Assert.True(Shown("coal3") && !Shown("pauseCollider"));
	}

	[Fact]
	public void ParkingAfterThePickupWins()
	{
		// level is the highest unlocked level, so a win at level 1 is expected to raise it to 2.
		Level level = Start("level=1");
		Win(level);
		Assert.True(Shown("winnerScr") && Shown("nextBtn") && !Shown("tryAgain"));
		Assert.Equal("Level 1 Complete", level.ui.popUpLvlTxt.text);
		Assert.True(level.vehicle.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(2, GameConstant.levelNo);
	}

	[Fact]
	public void WheelSteersAndComesBackToZeroOnRelease()
	{
		Level level = Start();
		// The press is 100 above the centre (200, 150) and the drag ends 100 to its right, a
		// quarter-turn clockwise that reads as z = 270.
		level.Run("press 200 250");
		level.Run("drag 300 150");
		Assert.Equal(270f, WheelAngle(level), 2);
		Assert.True(level.vehicle.frontWheels[0].steerAngle > 0f);
		level.Run("release");
		level.Run("wait 1");
		Assert.Equal(0f, WheelAngle(level));
		Assert.Equal(0f, level.vehicle.frontWheels[0].steerAngle);
	}

	[Fact]
	public void BackgroundLeavesNoThrottleAndFullBrake()
	{
		Level level = Start();
		level.vehicle.updateVert(1f);
		level.Run("background");
		Assert.Equal(0f, level.vehicle.rearWheels[0].motorTorque);
		Assert.Equal(level.vehicle.maxBrakeTorque, level.vehicle.rearWheels[0].brakeTorque);
	}

	/// <summary>
	/// Level 2 has 289 s on its first shown tick; its bands are up to 46 s one star, to 92 two, and
	/// above that three, a fast finish included.
	/// </summary>
	[Theory]
	[InlineData("3|x|1||||||", 0, "3|3|1||||||")]
	[InlineData("3|x|1||||||", 219, "3|2|1||||||")]
	[InlineData("3|x|1||||||", 269, "3|1|1||||||")]
	[InlineData("1", 0, "1")]
	public void WinRatesStarsByTheTimeLeft(string stored, int seconds, string starData)
	{
		// stored contains no '=', so Setting keeps it whole. With no wait, 289 s are left (three
		// stars). After 219 s, 70 s are left (two stars). After 269 s, 20 s are left (one star). A
		// one-field string is expected back unchanged.
		Level level = Start("2", "starData=" + stored);
		level.Run("wait " + seconds);
		Win(level);
		Assert.Equal(starData, PlayerPrefs.GetString("starData"));
	}

	[Fact]
	public void UnlockRisesOnlyFromTheHighestLevelAndLevelNineWraps()
	{
		// Level 3 is below the unlocked 5, so the unlock stays at 5 while the level number still
		// moves on to 4.
		Level level = Start("3", "level=5");
		Win(level);
		Assert.Equal(5, PlayerPrefs.GetInt("level"));
		Assert.Equal(4, GameConstant.levelNo);
		// Start resets the scene, so this second level builds a fresh scene. After level 9 the
		// number wraps to 1 and nextBtn stays hidden.
		level = Start("9", "level=9");
		Win(level);
		Assert.Equal(1, GameConstant.levelNo);
		Assert.True(Shown("winnerScr") && !Shown("nextBtn"));
	}

	[Fact]
	public void PauseAndPlayWithSoundOffStayMuted()
	{
		Level level = Start("snd=0");
		level.Run("click pauseBtn");
		level.Run("click playBtn");
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void ParkingBeforeThePickupDoesNotWinAndEachRunsOnce()
	{
		Level level = Start("level=1");
		// The pickup has not happened yet, so entering park does not win.
		level.Run("enter park");
		Assert.False(Shown("winnerScr"));
		level.Run("enter GetCoal");
		// 2.5 s covers the full coal drop, after which the pause collider is hidden again.
		level.Run("wait 2.5");
		Assert.False(Shown("pauseCollider"));
		level.Run("enter park");
		level.Run("wait 1");
		// A second frame second after the win leaves both counts at 2, so the win is counted once.
		Assert.Equal(2, GameConstant.levelNo);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void WheelIgnoresTouchesNearItsCentreAndClampsItsAngle()
	{
		Level level = Start();
		level.Run("press 200 250");
		// The drag ends at (203, 151), only about 3 points from the centre, so the wheel does not
		// turn.
		level.Run("drag 203 151");
		Assert.Equal(0f, WheelAngle(level));
		// These drags go right, down, left and up around the centre twice, two clockwise laps. The
		// wheel is expected to stop at 220 (-140 wrapped), with the front wheels at the full 30°
		// steer angle.
		foreach (string drag in new[] { "300 150", "201 50", "100 150", "199 250", "300 150", "201 50", "100 150", "199 250" }) {
			level.Run("drag " + drag);
		}
		Assert.Equal(220f, WheelAngle(level), 2);
		Assert.Equal(level.vehicle.maxSteerAngle, level.vehicle.frontWheels[0].steerAngle);
	}
}
