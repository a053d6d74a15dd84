/*
 * Builds the objects of one scene each time EngineHost calls Build with a scene name, since
 * Program.Setup installs it as EngineHost.SceneBuilder. Build first makes the camera tagged
 * MainCamera. It then either adds a screen's scripts to that camera or, for any name its switch
 * does not list, hands the camera to Level, which wires up a full level with player, pads, keys,
 * doors and traps. Every component passes through Add, so each script's empty asset fields already
 * hold placeholders when Build sets its own values over them.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene from the game's scripts, the way the scene files held them. Every Texture, AudioClip
/// or AnimationClip field left empty gets a blank placeholder named after the field.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program.Setup hands this list to EngineHost.Scenes, and every 01_NN entry falls through to
	/// Level in Build's switch.
	/// </summary>
	public static readonly string[] Names =
	{
		"menu_main", "settings", "menu_level_selector", "launcher",
		"01_01", "01_02", "01_03", "01_04", "01_05", "01_06", "01_07", "01_08",
		"01_09", "01_10", "01_11", "01_12", "01_13", "01_14", "01_15",
		"story_level", "how_to_play", "round_complete", "facebook_demo", "facebook_simple_demo",
	};

	public static bool Build(string name)
	{
		GameObject camera = MainCamera();
		switch (name)
		{
			case "menu_main":
				Add<MainMenuGUI>(camera);
				Add<ChartBoostAD>(camera);
				break;
			case "settings":
				Add<AudioSource>(camera).clip = Placeholder<AudioClip>("menuMusic");
				Add<FacebookConnector>(camera);
				Add<UnityGameObjectReceiver>(camera);
				Add<SettingsGUI>(camera);
				break;
			case "menu_level_selector":
				Add<LevelSelectorCameraGUI>(camera);
				Add<ModalWindow>(camera);
				// Five columns by three rows in front of the camera, 01_01 at the top left.
				for (int level = 1; level <= 15; level++)
				{
					// For level 7, (7 - 1) % 5 * 3 - 6 = -3 and 3 - 6 / 5 * 3 = 0, so its cube
					// sits at (-3, 0, 10); level 1 is at (-6, 3) and level 15 at (6, -3), with the
					// cubes three units apart.
					GameObject cube = Volume(string.Format("Menu_Cube_01_{0:00}", level), (level - 1) % 5 * 3 - 6, 3 - (level - 1) / 5 * 3, 10);
					Add<Renderer>(cube);
					Add<LevelSelectorMenuItemBehaviour>(cube);
				}
				Add<SceneLoaderEngine>(Obj("SceneLoader", tag: "LevelLoader")).levelNameToLoad = "01_01";
				break;
			case "launcher":
				Add<LoadScene>(camera);
				Add<LoadSceneGUI>(camera);
				break;
			case "story_level":
				break;
			case "how_to_play":
				Add<HowToPlayGUI>(camera);
				break;
			case "round_complete":
				Add<RoundCompleteCameraGUI>(camera).NextLevelToLoad = "01_02";
				break;
			case "facebook_demo":
				Add<Demo>(camera);
				Add<UnityGameObjectReceiver>(camera);
				break;
			case "facebook_simple_demo":
				Add<SimpleDemo>(camera);
				Add<UnityGameObjectReceiver>(camera);
				break;
			default:
				Level(name, camera);
				break;
		}
		return true;
	}

	private static void Level(string name, GameObject camera)
	{
		// Substring(3) drops the 01_ prefix, so 01_07 gives 7. A name shorter than three
		// characters or with a non-numeric tail throws here, so any new non-level scene name must
		// be listed in Build's switch.
		int number = int.Parse(name.Substring(3));
		// The effect, projectile and boulder prefabs are made first because scripts below take
		// them as EndEffectPrefab, FireProjecTile and RigidBodyPrefab.
		GameObject endEffect = Effect<Explosion3>("EndEffect");
		GameObject projectile = EngineHost.Prefab("Projectile");
		Add<Rigidbody>(projectile);
		Add<Explosion>(projectile);
		GameObject boulder = EngineHost.Prefab("Boulder");
		Add<Rigidbody>(boulder);

		camera.transform.position = new Vector3(0, 5, -10);
		Add<AudioSource>(camera);
		Add<FacebookConnector>(camera);
		Add<UnityGameObjectReceiver>(camera);
		Add<SepiaToneEffect>(camera);
		Add<CameraFade>(camera);
		Add<FogAnimationController>(camera);
		InGameMenuHandler menu = Add<InGameMenuHandler>(camera);
		menu.currentLevelName = name;
		// Level 14 leads to 01_15, and level 15 leads to story_level.
		menu.nextLevelToLoad = number < 15 ? string.Format("01_{0:00}", number + 1) : "story_level";
		menu.backgroundMusicClips = new AudioClip[] { Placeholder<AudioClip>("levelMusic"), Placeholder<AudioClip>("pauseMusic") };
		menu.EndEffectPrefab = endEffect;

		// The joystick on the left half, the jump and fire pads on the right half.
		GameObject stick = Obj("Joystick");
		AAJoyStickController joyStick = Add<AAJoyStickController>(stick);
		Add<AutoScaleJoyStick>(Pad("ThumbArea", 0.15f, 0.25f, 0.2f, stick).gameObject);
		Add<AutoScaleJoyStick>(Pad("ThumbFinger", 0.15f, 0.25f, 0.08f, stick).gameObject);

		GameObject era = Obj("Era", tag: "Player");
		Animation animation = Add<Animation>(era);
		ThirdPersonControllerAdvanced controller = Add<ThirdPersonControllerAdvanced>(era);
		controller.FireProjecTile = projectile;
		controller.originalJoyStick = joyStick;
		JoyStickController pads = Add<JoyStickController>(era);
		pads.currentJumpPad = Pad("JumpPad", 0.9f, 0.2f, 0.12f, null);
		pads.currentFirePad = Pad("FirePad", 0.75f, 0.2f, 0.12f, null);
		// The order matches the indexes EraSound plays, and unused keeps slot 1 filled so that
		// fire, jump and keyFound stay at 2, 3 and 4. This array is set by hand because Add fills
		// only single AudioClip fields, not arrays.
		Add<EraSound>(era).audioClips = new AudioClip[] {
			Placeholder<AudioClip>("extraBonus"), Placeholder<AudioClip>("unused"), Placeholder<AudioClip>("fire"),
			Placeholder<AudioClip>("jump"), Placeholder<AudioClip>("keyFound") };
		Add<TrailRenderer>(era).enabled = false;
		FinalEndingEraAnimator ending = Add<FinalEndingEraAnimator>(era);
		// When the scripts leave these fields empty, the clips are placeholders from Add named
		// after their fields, so each state gets its field's name; endingAnimation, for one,
		// becomes the state name that FinalEndingEraAnimator passes to CrossFade.
		foreach (AnimationClip clip in new AnimationClip[] { controller.idleAnimation, controller.walkAnimation, controller.runAnimation,
			controller.jumpPoseAnimation, controller.diePoseAnimation, ending.endingAnimation })
			animation.AddClip(clip, clip.name);

		Add<SceneLoaderEngine>(Obj("SceneLoader", tag: "LevelLoader"));

		GameEndingController exit = Add<GameEndingController>(Volume("ExitDoor", 0, 0, 20));
		exit.SettingsDefaultEnding.DoorLeftToAnimate = Animated("ExitDoorLeft", "open");
		exit.SettingsDefaultEnding.DoorRightToAnimate = Animated("ExitDoorRight", "open");
		// Only level 15 closes the group with the story ending: an explosion kept inactive along
		// with its light, a wall one unit behind the door, and story_level to load.
		if (number == 15)
		{
			exit.IsFinalLevelGroupEnding = true;
			GameObject explosion = Obj("ExitDoorExplosion", 0, 0, 20);
			Add<Explosion2>(explosion);
			Add<Light>(Obj("ExploLight", parent: explosion));
			explosion.SetActive(false);
			exit.SettingsStoryEnding.ExitDoorExplosion = explosion.transform;
			exit.SettingsStoryEnding.ExitDoorToDistroy = Obj("Wall", 0, 0, 21).transform;
			exit.SettingsStoryEnding.LoadScene = "story_level";
		}

		for (int i = 1; i <= 3; i++)
		{
			// Keys go at x 4, 8 and 12, each with a child tagged PathFinderHelper.
			GameObject key = Volume("Key" + i, i * 4, 0, 15);
			Add<UniqueID>(key);
			Obj("PathHelper", parent: key, tag: "PathFinderHelper");
		}
		Volume("ExtraSpeed", 4, 0, 8, "ExtraSpeed");
		Volume("ExtraTime", -4, 0, 8, "ExtraTime");
		Volume("Respawn", 0, -5, 0, "Respawn");
		Volume("Floor", 0, 0, 0, "Floor");

		// One of each trap and effect.
		ActivateMovingObjects sinking = Add<ActivateMovingObjects>(Volume("SinkingFloor", 5, 2, 3));
		sinking.objectsToAnimate = new Transform[] { Animated("SinkingPillar", "rise") };

		GameObject launcher = Obj("Launcher", -5, 3, 8);
		Add<FireRigidBodies>(launcher).RigidBodyPrefab = boulder;
		ActivateMovingObjectsAndRBLaunchers pushed = Add<ActivateMovingObjectsAndRBLaunchers>(Volume("PushPlatform", -5, 0, 5));
		pushed.objectsToAnimate = new Transform[] { Animated("PushGate", "open") };
		pushed.RigidBodyLaunchersToActivate = new Transform[] { launcher.transform };

		GameObject rubble = Obj("Rubble", 8, 3, 10);
		for (int i = 1; i <= 3; i++) Obj("Piece" + i, parent: rubble);
		Transform button = Animated("PushButton", "press");
		PushButtonRigidButton push = Add<PushButtonRigidButton>(button.gameObject);
		push.parentObjectsToAddRigidBody = new Transform[] { rubble.transform };
		push.normalObjectsToAddRigidBody = new Transform[] { Obj("Crate", 9, 0, 10).transform };

		Add<FallDownDelayed>(Volume("FallingPlatform", 0, 2, 12));

		Scene14FXActivatorTrigger effects = Add<Scene14FXActivatorTrigger>(Volume("Scene14FX", -8, 0, 0));
		effects.ParticlesToActivate = new Transform[] { Obj("Sparks", -8, 1, 0).transform };
		GameObject debris = Obj("Debris", -8, 4, 0);
		Add<Rigidbody>(debris);
		effects.RigidBodiesToActivate = new Transform[] { debris.transform };
		effects.AnimationsToActivate = new Transform[] { Animated("Windmill", "spin") };
		// spin must match the clip name given to Animated for the Windmill, because Animated
		// registers the state under that name.
		effects.AnimationNamesToStartStop = new string[] { "spin" };

		GameStartingController start = Add<GameStartingController>(Volume("StartDoors", 0, 0, -2));
		start.DoorLeftToAnimate = Animated("StartDoorLeft", "open");
		start.DoorRightToAnimate = Animated("StartDoorRight", "open");

		GameObject rock = Obj("FallingRock", 3, 10, 3);
		Add<Rigidbody>(rock);
		// Floor is the tag given to the Floor volume above.
		Add<FallingCollisionAudio>(rock).PlayOnHitTag = "Floor";
		Add<BoxCollider>(Obj("RockEdge", parent: rock, tag: "Respawn"));
	}

	private static GameObject MainCamera()
	{
		GameObject camera = Obj("Main Camera", tag: "MainCamera");
		Add<Camera>(camera);
		return camera;
	}

	private static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, string tag = null, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>An object with a BoxCollider, which the player meets.</summary>
	private static GameObject Volume(string name, float x, float y, float z, string tag = null)
	{
		GameObject go = Obj(name, x, y, z, tag);
		Add<BoxCollider>(go);
		return go;
	}

	/// <summary>A GUITexture at a viewport point, square on the screen's height.</summary>
	private static GUITexture Pad(string name, float x, float y, float size, GameObject parent)
	{
		GameObject go = Obj(name, x, y, 0, parent: parent);
		// The width is scaled by height over width so the pad is square in pixels: on 1280x800, a
		// size of 0.2 gives a scale of 0.125 by 0.2, which is 160 by 160 pixels.
		go.transform.localScale = new Vector3(size * Screen.height / Screen.width, size, 1);
		GUITexture pad = Add<GUITexture>(go);
		pad.texture = Placeholder<Texture>(name);
		return pad;
	}

	/// <summary>An object with an Animation of one clip and an AudioSource, as the doors and moving parts have.</summary>
	private static Transform Animated(string name, string clip)
	{
		GameObject go = Obj(name);
		Add<BoxCollider>(go);
		// The placeholder clip is named after the state it is added under, so Play() with no name
		// finds it through clip.name. The sound is named after the object plus Sound, such as
		// ExitDoorLeftSound.
		Add<Animation>(go).AddClip(Placeholder<AnimationClip>(clip), clip);
		Add<AudioSource>(go).clip = Placeholder<AudioClip>(name + "Sound");
		return go.transform;
	}

	/// <summary>An effect prefab with its ExploLight child.</summary>
	private static GameObject Effect<T>(string name) where T : Component
	{
		GameObject prefab = EngineHost.Prefab(name);
		Add<T>(prefab);
		Add<Light>(Obj("ExploLight", parent: prefab));
		return prefab;
	}

	private static T Add<T>(GameObject go) where T : Component
	{
		T component = go.AddComponent<T>();
		// Only MonoBehaviours are filled, so built-in components such as AudioSource and
		// GUITexture keep null clips and textures unless set here. Only fields of exactly these
		// three types match, so arrays and subclass fields such as Texture2D stay null.
		// ReferenceEquals tests for a real null, bypassing any == operator that Object defines.
		if (component is MonoBehaviour)
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if ((field.FieldType == typeof(Texture) || field.FieldType == typeof(AudioClip) || field.FieldType == typeof(AnimationClip))
					&& ReferenceEquals(field.GetValue(component), null))
					field.SetValue(component, Placeholder(field.FieldType, field.Name));
		return component;
	}

	private static T Placeholder<T>(string name) where T : UnityEngine.Object { return (T)Placeholder(typeof(T), name); }
	private static UnityEngine.Object Placeholder(Type type, string name)
	{
		// The type needs a public parameterless constructor, or Activator.CreateInstance throws
		// MissingMethodException.
		UnityEngine.Object placeholder = (UnityEngine.Object)Activator.CreateInstance(type);
		placeholder.name = name;
		return placeholder;
	}
}
