/*
 * Drives the game's scenes end to end with xunit facts. Each fact loads a scene, advances frames
 * or seconds, and feeds clicks, touches and keys at screen coordinates. It then asserts on the
 * current scene name, saved settings, printed log lines or drawn elements. Values saved through
 * SettingsManager.Instance before a Load steer what the loaded scene does. The social plugin alias
 * is used both to set a login-cancel switch and to read back the posted feed.
 */
using UnityEngine;
using Xunit;
using SocialPlugin = com.rentarel.socialpluginunity.FacebookUnityPlugin;

public class ScreenTests : GameTest
{
	[Fact]
	public void MainMenuAppliesAntiAliasingAndOpensEachScreen()
	{
		// Anti-aliasing is saved before loading so the menu applies it. One frame later, quality
		// must be 4 when enabled and 0 when disabled.
		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAntiAliasing, true);
		Load("menu_main");
		Frames(1);
		Assert.Equal(4, QualitySettings.antiAliasing);
		Click(640, 380);
		Assert.Equal("menu_level_selector", Scene);

		SettingsManager.Instance.SaveSetting(SettingsKeyEnum.EnableAntiAliasing, false);
		Load("menu_main");
		Frames(1);
		Assert.Equal(0, QualitySettings.antiAliasing);
		Click(1200, 720);
		Assert.Equal("settings", Scene);

		// Each target is reached from a fresh menu load, because every successful click leaves the
		// menu scene.
		Load("menu_main");
		Frames(1);
		Click(1200, 600);
		Assert.Equal("story_level", Scene);
		Assert.True(SettingsManager.Instance.TempIsLoadedFromMainMenu);

		Load("menu_main");
		Frames(1);
		Click(70, 720);
		Assert.Equal("how_to_play", Scene);

		// The quit button changes no scene, so the check is on the host's quit request instead.
		Load("menu_main");
		Frames(1);
		Click(640, 560);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void SettingsSaveEachToggleAndFacebookConnectSavesTheUser()
	{
		Load("settings");
		Frames(1);
		// The toggles share x 745 and sit 60 pixels apart starting at y 328. The 0.3 second waits
		// keep each click from being dropped: the third fact shows that a second click after five
		// frames changes nothing.
		Click(745, 328);
		Assert.False(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled));
		Assert.Contains("[sound] Main Camera stops", Printed);
		Wait(0.3f);
		Click(745, 328);
		Assert.Contains("[sound] Main Camera plays menuMusic", Printed);
		// Each click flips one setting, and the asserts below give the value each holds
		// afterwards.
		foreach (int y in new int[] { 388, 508, 568, 628 })
		{
			Wait(0.3f);
			Click(745, y);
		}
		Assert.False(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled));
		Assert.False(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects));
		Assert.True(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing));
		Assert.False(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableExtraGraphics));
		Assert.True(Shows("label \"Sound Effects\" font Cookies_Middle"));

		// A began/ended touch pair at one point acts like a click. It turns sound effects back on
		// after the earlier click turned them off.
		Wait(2);
		Touch(0, TouchPhase.Began, 745, 388);
		Touch(0, TouchPhase.Ended, 745, 388);
		Assert.True(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled));

		Wait(0.3f);
		// The toggle at y 448 connects to Facebook. With login not cancelled, the plugin's user
		// "Tess Ter" is saved with the connected flag, and the checked texture is drawn at 720,
		// 423.
		Click(745, 448);
		Frames(1);
		Assert.True(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook));
		Assert.Equal("Tess Ter", SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName));
		Assert.True(Shows("texture ButtonCheckedTexture (720, 423, 50, 50)"));

		Click(1200, 720);
		Assert.Equal("menu_main", Scene);
	}

	[Fact]
	public void SettingsDropASecondToggleWithinAQuarterSecondAndSaveACancelledLogin()
	{
		// With login cancelled, the connected flag must stay false and the saved user name empty.
		SocialPlugin.CancelsLogin = true;
		Load("settings");
		Frames(1);
		Click(745, 388);
		Frames(5);
		// This click comes five frames after the first, so it is dropped and sound effects stay
		// off.
		Click(745, 388);
		Assert.False(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled));

		Wait(0.3f);
		Click(745, 448);
		Frames(1);
		Assert.False(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook));
		Assert.Equal("", SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName));
		Assert.True(Shows("texture ButtonUncheckedTexture (720, 423, 50, 50)"));
	}

	[Fact]
	public void HowToPlayReturnsByButtonTouchOrBack()
	{
		Load("how_to_play");
		Frames(1);
		Click(1200, 720);
		Assert.Equal("menu_main", Scene);

		// The same return is checked three ways: by click, by touch pair, and by Escape.
		Load("how_to_play");
		Touch(0, TouchPhase.Began, 1200, 720);
		Touch(0, TouchPhase.Ended, 1200, 720);
		Assert.Equal("menu_main", Scene);

		Load("how_to_play");
		Key(KeyCode.Escape);
		Assert.Equal("menu_main", Scene);
	}

	[Fact]
	public void LevelSelectorOpensTheLevelsThatProgressUnlockedAndReturns()
	{
		// Unlocking 01_01 makes the 01_02 cube active with the normal material, while 01_03 stays
		// locked with the locked material.
		SettingsManager.Instance.UnlockLevel("01_01");
		Load("menu_level_selector");
		Frames(1);
		LevelSelectorMenuItemBehaviour second = Get<LevelSelectorMenuItemBehaviour>("Menu_Cube_01_02");
		Assert.Equal("01_02", second.getLevelName());
		Assert.True(second.getIsActive());
		Assert.Equal("Menu_Cube_Material", Get<Renderer>("Menu_Cube_01_02").material.name);
		Assert.False(Get<LevelSelectorMenuItemBehaviour>("Menu_Cube_01_03").getIsActive());
		Assert.Equal("Menu_Cube_Material_Locked", Get<Renderer>("Menu_Cube_01_03").material.name);
		Click(1220, 740);
		Assert.Equal("menu_main", Scene);

		Load("menu_level_selector");
		Key(KeyCode.Escape);
		Assert.Equal("menu_main", Scene);

		Load("menu_level_selector");
		// A click at 640 leaves the selector in place. A click at 432 passes through the launcher
		// scene and reaches 01_02 one frame later.
		Click(640, 192);
		Frames(1);
		Assert.Equal("menu_level_selector", Scene);
		Click(432, 192);
		Assert.Equal("launcher", Scene);
		Frames(1);
		Assert.Equal("01_02", Scene);

		Load("menu_level_selector");
		Touch(0, TouchPhase.Began, 224, 192);
		Touch(0, TouchPhase.Ended, 224, 192);
		Frames(1);
		Assert.Equal("01_01", Scene);
	}

	[Fact]
	public void LoadingScreenLoadsTheNewestLoadersLevelDropsTheOthersAndGoesBack()
	{
		// 01_02 leaves a SceneLoader aimed at 01_03. After the selector adds a newer loader, the
		// launcher loads 01_01, and Unity's overloaded == null shows that the older loader was
		// destroyed.
		Load("01_02");
		Frames(1);
		GameObject olderLoader = Find("SceneLoader");
		Assert.Equal("01_03", olderLoader.GetComponent<SceneLoaderEngine>().getLevelNameToLoad());
		Load("menu_level_selector");
		Frames(1);
		Load("launcher");
		Frames(1);
		Assert.Equal("01_01", Scene);
		Assert.True(olderLoader == null);

		Load("launcher");
		Key(KeyCode.Escape);
		Assert.Equal("menu_level_selector", Scene);
	}

	[Fact]
	public void RoundCompleteScreenContinuesOrGoesBackToTheMenu()
	{
		Load("round_complete");
		// The continue click is made 2.1 seconds after loading, and it opens 01_02.
		Wait(2.1f);
		Click(640, 400);
		Assert.Equal("01_02", Scene);

		Load("round_complete");
		Key(KeyCode.Escape);
		Assert.Equal("menu_main", Scene);
	}

	[Fact]
	public void SocialDemoScreensShowThePlugInsAnswers()
	{
		Load("facebook_simple_demo");
		Frames(1);
		Click(640, 50);
		Assert.True(Shows("field \"Login Successful\""));
		// The typed text "Hello" becomes the single feed entry. The plugin's reply id is shown one
		// frame later.
		Click(640, 150);
		EngineHost.Type("Hello");
		Frames(1);
		Click(640, 185);
		Assert.Equal("Hello", Assert.Single(SocialPlugin.Feed));
		Frames(1);
		Assert.True(Shows("field \"{\"id\":\"42_1\"}\""));

		Load("facebook_demo");
		Frames(1);
		Click(700, 150);
		EngineHost.Type("/me");
		Frames(1);
		Click(640, 255);
		Frames(1);
		Assert.True(Shows("field \"{\"id\":\"42\",\"name\":\"Tess Ter\"}\""));
	}

	[Fact]
	public void AdsGoThroughTheAndroidBridge()
	{
		Load("menu_main");
		Frames(1);
		// Loading the menu alone issues an ad call through the Android current activity, with
		// argument 0.
		Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.ShowAd(0)", Printed);
		Get<ChartBoostAD>("Main Camera").ShowMoreAppsAd();
		Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.ShowMoreApps(0)", Printed);
		AirpushUnityPlugin.Test();
		Assert.Contains("AirpushActivity.TestIntentLaunch(\"alma\")", Printed);
		Assert.Contains("AirpushActivity.Maki(\"alma\")", Printed);
	}

	[Fact]
	public void IdsAndCarriedLevelNamesSurviveSceneLoads()
	{
		Load("01_01");
		GameObject status = new GameObject("LevelStatus");
		// A LevelStatus object made in 01_01 keeps its "01_07" target across the next Load, as
		// does the SceneLoader's 01_02 target. IDs are 32 uppercase hex characters and differ
		// between Key1 and Key2.
		status.AddComponent<LevelStatusEngine>().setNextLevelToLoad("01_07");
		Frames(1);
		string id = Get<UniqueID>("Key1").GetID();
		Assert.Matches("^[0-9A-F]{32}$", id);
		Assert.NotEqual(id, Get<UniqueID>("Key2").GetID());

		Load("how_to_play");
		Assert.Equal("01_07", Get<LevelStatusEngine>("LevelStatus").getNextLevelToLoad());
		Assert.Equal("01_02", Get<SceneLoaderEngine>("SceneLoader").getLevelNameToLoad());
	}
}
