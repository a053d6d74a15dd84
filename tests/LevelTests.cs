using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using SocialPlugin = com.rentarel.socialpluginunity.FacebookUnityPlugin;

public class LevelTests : GameTest
{
	/// <summary>
	/// FindGameObjectsWithTag returns only objects active in the hierarchy, so this counts active,
	/// untagged objects of one name, such as spawned clones.
	/// </summary>
	private static int Count(string name) { return GameObject.FindGameObjectsWithTag("Untagged").Count(go => go.name == name); }

	[Fact]
	public void PlayerMovesJumpsAndFiresWhileTheHudShowsTheRound()
	{
		Load("01_01");
		Frames(1);
		Assert.Contains("[sound] Main Camera plays levelMusic", Printed);
		Transform era = Find("Era").transform;
		// Even an axis of 0.2 held for a second must carry Era past x 0.2. The axis is set back to
		// 0 afterwards so that Era stops walking.
		EngineHost.SetAxis("Horizontal", 0.2f);
		Wait(1);
		Assert.True(era.position.x > 0.2f);
		EngineHost.SetAxis("Horizontal", 1);
		Wait(1);
		EngineHost.SetAxis("Horizontal", 0);
		Assert.True(era.position.x > 1f);

		// Finger 1 drags the on-screen stick 100 pixels up, and one second of that must move Era
		// forward along z.
		Touch(1, TouchPhase.Began, 200, 400);
		Touch(1, TouchPhase.Moved, 200, 300);
		Wait(1);
		Assert.True(era.position.z > 0.5f);
		Touch(1, TouchPhase.Ended, 200, 300);

		// 1152,640 is the jump pad. Within five frames the jump sound, a raised y and the jump
		// animation are expected.
		Touch(0, TouchPhase.Began, 1152, 640);
		Frames(5);
		Assert.Contains("[sound] jump", Printed);
		Assert.True(era.position.y > 0);
		Assert.Equal("jumpPoseAnimation", Get<Animation>("Era").playing);
		Touch(0, TouchPhase.Ended, 1152, 640);
		// The second of waiting lets Era land at y 0, so the later check of 0 shows that the
		// blocked jump never started.
		Wait(1);
		Get<ThirdPersonControllerAdvanced>("Era").canJump = false;
		Touch(0, TouchPhase.Began, 1152, 640);
		Frames(5);
		Assert.Equal(0f, era.position.y);
		Touch(0, TouchPhase.Ended, 1152, 640);
		// Finger 2 at 960,640 fires, and within the single frame that Touch runs, exactly one
		// projectile clone must exist.
		Touch(2, TouchPhase.Began, 960, 640);
		Assert.Contains("[sound] fire", Printed);
		Assert.Equal(1, Count("Projectile(Clone)"));

		Assert.True(Shows("label \"Time Left\""));
		Assert.True(Shows("label \"Global Rank: #\""));
		Assert.True(Shows("label \"HighScore:  N/A\""));
		Assert.True(Shows("label \"Founded Keys: 0 / 3\""));
	}

	[Fact]
	public void PauseMenuWaitsASecondThenContinuesRestartsOrGoesToTheMainMenu()
	{
		Load("01_01");
		Frames(1);
		// Escape opens the pause menu. The clicks aim at y 150 to continue, 220 to restart and 290
		// for the main menu.
		Key(KeyCode.Escape);
		Assert.True(Shows("label \"Continue\""));
		// A click within the first second after the menu opens is ignored, so the menu is still
		// shown.
		Click(50, 150);
		Assert.True(Shows("label \"Continue\""));
		Wait(1);
		Click(50, 150);
		Frames(1);
		Assert.True(Shows("label \"Time Left\""));

		Key(KeyCode.Escape);
		Wait(1.1f);
		Click(50, 220);
		Assert.Equal(2, Regex.Matches(Printed, "\\[scene\\] 01_01").Count);

		Frames(1);
		Key(KeyCode.Escape);
		Wait(1.1f);
		Click(50, 290);
		Assert.Equal("menu_level_selector", Scene);
	}

	[Fact]
	public void KeysOpenTheExitDoorAndCompleteTheRoundWithScoreAndPosts()
	{
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.IsConnectedToFacebook, true);
		Load("01_01");
		Frames(1);
		FacebookUnityPlugin.Login();
		// The helper is fetched while it still exists. After the keys are found it is destroyed,
		// and == then reports it as null.
		GameObject pathHelper = Find("Key1/PathHelper");
		Assert.Equal(3, FindAllKeys().getFoundedChests());
		Frames(1);
		Assert.Contains("[sound] keyFound", Printed);
		Assert.True(pathHelper == null);
		Assert.True(Shows("texture findDoorTexture"));

		Trigger("ExitDoor", "Era");
		Assert.Contains("[animation] ExitDoorLeft: open", Printed);
		Assert.Contains("[sound] ExitDoorRight plays ExitDoorRightSound", Printed);
		Wait(3.1f);
		Frames(1);
		Assert.True(SettingsManager.Instance.IsLevelUnlocked("01_01"));
		Assert.True(Shows("label \"New Highscore\""));
		// By the scores RuleTests expects, a round scores 100000 × (limit − used) / limit, so a
		// score above 90000 means the round used under a tenth of the limit.
		int highScore = PlayerPrefs.GetInt("highscore_01_01", 0);
		Assert.True(highScore > 90000);
		Assert.True(Shows("label \"" + highScore + "\""));
		Assert.Equal("New high score! I scored " + highScore + " points on level 01-01!", Assert.Single(SocialPlugin.Feed));
		Assert.False(Get<JoyStickController>("Era").currentJumpPad.enabled);

		Wait(1);
		Click(800, 330);
		Assert.Equal(2, SocialPlugin.Feed.Count);
		Frames(1);
		Assert.False(Shows("texture PostOnFaceBookButtonTexture"));
		Click(50, 150);
		// Continuing passes through the launcher scene, which loads the next level one frame
		// later.
		Assert.Equal("launcher", Scene);
		Frames(1);
		Assert.Equal("01_02", Scene);
	}

	[Fact]
	public void TimeUpThenRestartThenDeathFadesToBlackAndReloadsUnlessMainMenuIsClicked()
	{
		Load("01_01");
		Wait(180.1f);
		Assert.True(Shows("texture timeUpTexture"));
		Assert.True(Shows("texture ButtonRestart (20, 120"));
		// Buttons ignore clicks for a second. The restart button is drawn at 20,120, and the click
		// at 50,150 reloads the level.
		Wait(1);
		Click(50, 150);
		Assert.Equal(2, Regex.Matches(Printed, "\\[scene\\] 01_01").Count);

		Frames(1);
		// The Respawn trigger kills Era. The died menu shows by 1.2 seconds, and with no click the
		// level reloads within 4.1 seconds.
		Trigger("Respawn", "Era");
		Wait(1.2f);
		Assert.True(Shows("texture diedTextTexture"));
		Assert.True(Shows("texture ButtonMenu (20, 190"));
		Wait(2.9f);
		Assert.Equal(3, Regex.Matches(Printed, "\\[scene\\] 01_01").Count);

		Frames(1);
		Trigger("Respawn", "Era");
		Wait(2.1f);
		Click(50, 220);
		Assert.Equal("menu_level_selector", Scene);
	}

	[Fact]
	public void DeathAfterTimeUpShowsTheDiedMenu()
	{
		Load("01_01");
		Wait(180.1f);
		Trigger("Respawn", "Era");
		Wait(1.2f);
		Assert.True(Shows("texture diedTextTexture"));
		Assert.False(Shows("texture timeUpTexture"));

		// Without a death clip the died menu comes at once.
		Load("01_01");
		// Cleared after Load but before the first frame, so the controller starts without a death
		// clip.
		Get<ThirdPersonControllerAdvanced>("Era").diePoseAnimation = null;
		Frames(1);
		Trigger("Respawn", "Era");
		Frames(2);
		Assert.True(Shows("texture diedTextTexture"));
	}

	[Fact]
	public void StoryEndingOfTheLastLevelPlaysOutAndLoadsTheStoryScene()
	{
		Load("01_15");
		Frames(1);
		FindAllKeys();
		Trigger("ExitDoor", "Era");
		Assert.True(SettingsManager.Instance.IsLevelUnlocked("01_15"));
		Assert.NotNull(Find("ExitDoorExplosion"));
		Assert.False(Get<ThirdPersonControllerAdvanced>("Era").enabled);
		Assert.False(Get<JoyStickController>("Era").enabled);
		Wait(0.6f);
		// Ending timeline from the door: the wall is gone by 0.6 s, the fog runs by 1.6 s, the
		// animator starts between 1.6 and 3.8 s, and the story scene loads by 14.1 s.
		Assert.True(Find("Wall") == null);
		Wait(1);
		Assert.True(Get<FogAnimationController>("Main Camera").enabled);
		Assert.False(Get<FinalEndingEraAnimator>("Era").enabled);
		Wait(2.2f);
		Assert.True(Get<FinalEndingEraAnimator>("Era").enabled);
		Assert.Equal("endingAnimation", Get<Animation>("Era").playing);
		Wait(10.3f);
		Assert.Equal("story_level", Scene);
	}

	[Fact]
	public void SinkingFloorSinksFromWhereItStandsAndStartsItsObjectsTwoSecondsLater()
	{
		Load("01_01");
		Frames(1);
		Trigger("SinkingFloor", "Era");
		// The pillar starts two seconds after the trigger: not yet at 1.9 s, but by 2.1 s.
		Wait(1.9f);
		Assert.DoesNotContain("[animation] SinkingPillar", Printed);
		Wait(0.2f);
		Assert.Contains("[animation] SinkingPillar: rise", Printed);
		Assert.Contains("[sound] SinkingPillar plays SinkingPillarSound", Printed);
		Wait(1);
		Vector3 position = Find("SinkingFloor").transform.position;
		Assert.Equal(5f, position.x);
		Assert.Equal(3f, position.z);
		Assert.InRange(position.y, 0.45f, 0.5f);
	}

	[Fact]
	public void PushPlatformLaunchesWhileThePlayerIsOnIt()
	{
		Load("01_01");
		Frames(1);
		Transform platform = Find("PushPlatform").transform;
		Trigger("PushPlatform", "Era");
		// Entering alone leaves the platform at y 4.7. Only OnTriggerStay, sent while Era stands
		// on it, brings it to 0.
		Assert.Equal(4.7f, platform.position.y);
		EngineHost.Meet("OnTriggerStay", platform.gameObject, Find("Era"));
		Assert.Equal(0f, platform.position.y);
		Wait(1);
		Assert.Contains("[animation] PushGate: open", Printed);
		Assert.Equal(2, Count("Boulder(Clone)"));
		EngineHost.Meet("OnTriggerExit", platform.gameObject, Find("Era"));
		Wait(1);
		Assert.Equal(2, Count("Boulder(Clone)"));
	}

	[Fact]
	public void PushButtonLoosensTheRubbleAndThePlatformFallsAfterItsDelay()
	{
		Load("01_01");
		Frames(1);
		Trigger("PushButton", "Era");
		Assert.Contains("[animation] PushButton: press", Printed);
		Assert.InRange(Get<Rigidbody>("Rubble/Piece2").mass, 0.05f, 0.3f);
		Assert.NotNull(Get<Rigidbody>("Crate"));

		Trigger("FallingPlatform/New Game Object", "Era");
		// The platform gets its Rigidbody, and so falls, between 1.4 and 1.6 seconds after Era
		// meets its child trigger.
		Wait(1.4f);
		Assert.Null(Get<Rigidbody>("FallingPlatform"));
		Wait(0.2f);
		Assert.NotNull(Get<Rigidbody>("FallingPlatform"));
	}

	[Fact]
	public void SceneFourteenEffectsRunWhileThePlayerIsInsideAndStartDoorsOpen()
	{
		Load("01_01");
		// Sparks is found before the first frame because GameObject.Find skips inactive objects,
		// and Sparks is inactive by then.
		GameObject sparks = Find("Sparks");
		Frames(1);
		AnimationState spin = Get<Animation>("Windmill")["spin"];
		Assert.False(sparks.activeSelf);
		Assert.Equal(0f, spin.speed);
		Trigger("Scene14FX", "Era");
		Assert.True(sparks.activeSelf);
		Assert.False(Get<Rigidbody>("Debris").isKinematic);
		Assert.Equal(1f, spin.speed);
		EngineHost.Meet("OnTriggerExit", Find("Scene14FX"), Find("Era"));
		Assert.False(sparks.activeSelf);
		Assert.True(Get<Rigidbody>("Debris").isKinematic);

		Trigger("StartDoors", "Era");
		Assert.Contains("[animation] StartDoorLeft: open", Printed);
		Assert.Contains("[sound] StartDoorRight plays StartDoorRightSound", Printed);
	}

	[Fact]
	public void FallingObjectsSoundOnceOnTheFloorAndKillOnlyWhenFast()
	{
		Load("01_01");
		Frames(1);
		EngineHost.Collide(Find("FallingRock"), Find("Floor"));
		EngineHost.Collide(Find("FallingRock"), Find("Floor"));
		Assert.Single(Regex.Matches(Printed, "\\[sound\\] SoundToPlayOnCollision"));

		Trigger("FallingRock/RockEdge", "Era");
		Wait(1.2f);
		Assert.False(Shows("texture diedTextTexture"));
		// The rock edge kills only a moving rock. At rest it spares Era, but falling at 3 units
		// per second it kills.
		Get<Rigidbody>("FallingRock").velocity = new Vector3(0, -3, 0);
		Trigger("FallingRock/RockEdge", "Era");
		Wait(1.2f);
		Assert.True(Shows("texture diedTextTexture"));
	}

	[Fact]
	public void ExplosionsDimTheirLightAndGoAfterFiveSeconds()
	{
		Load("01_15");
		Frames(1);
		FindAllKeys();
		GameObject endEffect = Find("FxExplo1");
		Trigger("ExitDoor", "Era");
		Frames(1);
		GameObject doorExplosion = Find("FxExplo2");
		float yaw = doorExplosion.transform.eulerAngles.y;
		Assert.Equal(Mathf.RoundToInt(yaw), yaw, 2);
		Touch(0, TouchPhase.Began, 960, 640);
		Wait(1);
		// One second in, both lights have dimmed to a range between 3 and 3.7. After about 5.1 s
		// both explosions have been destroyed.
		Assert.InRange(Find("FxExplo1/ExploLight").light.range, 3f, 3.7f);
		Assert.InRange(Find("FxExplo2/ExploLight").light.range, 3f, 3.7f);
		Wait(4.1f);
		Assert.True(endEffect == null);
		Assert.True(doorExplosion == null);
	}

	[Fact]
	public void SpeedAndTimeBoostsArePickedUpAndLastTheirTime()
	{
		Load("01_01");
		Frames(1);
		ThirdPersonControllerAdvanced controller = Get<ThirdPersonControllerAdvanced>("Era");
		InGameMenuHandler menu = Get<InGameMenuHandler>("Main Camera");
		TrailRenderer trail = Get<TrailRenderer>("Era");
		Trigger("ExtraSpeed", "Era");
		Frames(1);
		Assert.Equal(5f, controller.walkSpeed);
		Assert.True(trail.enabled);
		Assert.True(Find("ExtraSpeed") == null);
		Assert.Contains("[sound] extraBonus", Printed);
		Assert.True(Shows("texture extraSpeedTexture"));
		Wait(10);
		Assert.Equal(2f, controller.walkSpeed);
		Assert.False(trail.enabled);

		// The 79 seconds use up clock time, so the slider's width shows the time left. Granting
		// 100 more seconds widens it to 246.
		Wait(79);
		Trigger("ExtraTime", "Era");
		Frames(1);
		Assert.True(Find("ExtraTime") == null);
		Assert.True(Shows("texture guiTextureCurrentTimeSlider (92, 7, 148.9, 21)"));
		menu.notifyHandlerFromExtraTime(100);
		Frames(1);
		Assert.True(Shows("texture guiTextureCurrentTimeSlider (92, 7, 246, 21)"));
	}

	[Fact]
	public void RankComesFromTheServerAtRoundEndAndAtTheNextStart()
	{
		Load("01_04");
		Frames(1);
		Assert.True(Shows("label \"Global Rank: #\""));
		CompleteRound();
		Frames(1);
		Assert.True(Shows("label \"Global Rank: #1\""));
		// After a reload the rank must still read 1, kept from the finished round.
		Load("01_04");
		Frames(1);
		Assert.True(Shows("label \"Global Rank: #1\""));

		// Another player, slower, ranks behind the first.
		PlayerPrefs.DeleteAll();
		Load("01_04");
		Wait(5);
		CompleteRound();
		Frames(1);
		Assert.True(Shows("label \"Global Rank: #2\""));
	}
}
