/*
 * Checks the game's rules for scoring, settings and unlocking, keys, the joystick and falls. Some
 * tests call ScoreHandler and SettingsManager directly; others load a scene and drive it through
 * the GameTest helpers, which reset all state first.
 */
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
	[Fact]
	public void ScoreIsTheShareOfTimeLeftAndLevelsGetTheirLabels()
	{
		// 100000 × (120 − 30) / 120 = 75000. Running over to 150 gives 100000 × (−30) / 120 =
		// −25000, so nothing clamps the score at zero.
		Assert.Equal(75000, ScoreHandler.CalculateScore(120, 30));
		Assert.Equal(-25000, ScoreHandler.CalculateScore(120, 150));
		Assert.Equal("01-01", ScoreHandler.GetFixedLevelName("01_01"));
		Assert.Equal("01-02", ScoreHandler.GetFixedLevelName("01_02"));
		Assert.Equal("", ScoreHandler.GetFixedLevelName("02_01"));
	}

	[Fact]
	public void HighScoreIsKeptWhenTheRoundDoesNotBeatIt()
	{
		// A stored high score above anything a round can score must survive the round unchanged.
		PlayerPrefs.SetInt("highscore_01_03", 999999);
		Load("01_03");
		Frames(1);
		Assert.True(Shows("label \"HighScore: 999999\""));
		CompleteRound();
		Frames(1);
		Assert.True(Shows("label \"Your Score\""));
		Assert.True(Shows("label \"Highscore: 999999\""));
		Assert.Equal(999999, PlayerPrefs.GetInt("highscore_01_03", 0));
	}

	[Fact]
	public void SettingsDefaultOnButAntiAliasingAndFacebookAndLevelsUnlockByName()
	{
		SettingsManager settings = SettingsManager.Instance;
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled));
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled));
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects));
		Assert.True(settings.GetBoolSettings(SettingsKeyEnum.EnableExtraGraphics));
		Assert.False(settings.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing));
		Assert.False(settings.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook));
		Assert.False(settings.IsLevelUnlocked("01_02"));
		settings.UnlockLevel("01_02");
		Assert.True(settings.IsLevelUnlocked("01_02"));
		string id = settings.GetPlayerID();
		Assert.Equal(id, settings.GetPlayerID());
		// The space in "01- 02" is dropped, so the URL carries LevelName=01-02.
		Assert.EndsWith("?Action=AddScore&UserID=" + id + "&LevelName=01-02&Android=True&Score=5", settings.BuildSetRankURL("01- 02", 5));
	}

	[Fact]
	public void FirstCubeIsAlwaysOpenAndWorldTwoOrLevelSixteenStayLocked()
	{
		// Unlocking 01_15 leaves 01_02 locked, while the 01_01 cube is open without being
		// unlocked.
		SettingsManager.Instance.UnlockLevel("01_15");
		Load("menu_level_selector");
		Frames(1);
		Assert.True(Get<LevelSelectorMenuItemBehaviour>("Menu_Cube_01_01").getIsActive());
		Assert.False(Get<LevelSelectorMenuItemBehaviour>("Menu_Cube_01_02").getIsActive());
		foreach (string name in new string[] { "Menu_Cube_02_01", "Menu_Cube_01_16" })
		{
			GameObject cube = new GameObject(name);
			cube.AddComponent<Renderer>();
			Assert.False(cube.AddComponent<LevelSelectorMenuItemBehaviour>().getIsActive());
		}
	}

	[Fact]
	public void AKeyMetTwiceCountsOnceAndPathHelpersGoWithoutHelpFinding()
	{
		Load("01_01");
		Frames(1);
		Trigger("Key1", "Era");
		// Meeting a key twice counts it once, and keys not yet found keep their path helpers.
		Trigger("Key1", "Era");
		Assert.Equal(1, Get<InGameMenuHandler>("Main Camera").getFoundedChests());
		Assert.True(Find("Key2/PathHelper") != null);

		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.HelpFindingHiddenObjects, false);
		Load("01_01");
		Frames(1);
		Assert.Empty(GameObject.FindGameObjectsWithTag("PathFinderHelper"));
	}

	[Fact]
	public void JoystickForceFollowsItsCurveAndStopsAtTheRim()
	{
		Load("01_01");
		AAJoyStickController joyStick = Get<AAJoyStickController>("Joystick");
		joyStick.radiusThumbAreaRatio = 0.1f;
		Frames(1);
		Touch(0, TouchPhase.Began, 200, 400);
		// A 64-pixel drag gives 0.5 on the default curve, 0.25 on Cubic and 0.378 on Exponential.
		// A 256-pixel drag stops at the rim with force 1 along x.
		Touch(0, TouchPhase.Moved, 264, 400);
		Assert.Equal(0.5f, joyStick.outputForce, 3);
		joyStick.forceOutputType = OutputForceType.Cubic;
		Touch(0, TouchPhase.Moved, 264, 400);
		Assert.Equal(0.25f, joyStick.outputForce, 3);
		joyStick.forceOutputType = OutputForceType.Exponential;
		Touch(0, TouchPhase.Moved, 264, 400);
		Assert.Equal(0.378f, joyStick.outputForce, 3);
		Touch(0, TouchPhase.Moved, 456, 400);
		Assert.Equal(1f, joyStick.outputForce);
		Assert.Equal(1f, joyStick.outputXY.x, 3);
		Touch(0, TouchPhase.Ended, 456, 400);
		Frames(1);
		Assert.Equal(0f, joyStick.outputForce);

		// A finger resting on the jump pad leaves the stick to the other finger.
		Touch(0, TouchPhase.Began, 200, 400);
		Touch(1, TouchPhase.Began, 1152, 640);
		Touch(0, TouchPhase.Moved, 456, 400);
		Assert.Equal(1f, joyStick.outputForce);
		Touch(0, TouchPhase.Ended, 456, 400);
		Frames(1);
		Assert.Equal(0f, joyStick.outputForce);
	}

	[Fact]
	public void FallingTooFastKillsThePlayerOnLanding()
	{
		Load("01_01");
		Transform era = Find("Era").transform;
		// A drop from 3 units is survived, while a landing after a drop from 20 units kills Era.
		era.position = new Vector3(0, 3, 0);
		Wait(3);
		Assert.False(Shows("texture diedTextTexture"));
		era.position = new Vector3(0, 20, 0);
		Wait(3);
		Assert.True(Shows("texture diedTextTexture"));
	}
}
