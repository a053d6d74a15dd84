/*
 * Runs a level's in-game HUD and its slide-in pause and end menu, drawn with Unity's
 * immediate-mode GUI on the camera it sits on. Update polls the pause keys and advances the level
 * clock while unpaused. It ends the level on time-up or when the round-complete signal from
 * findObject arrives, and computes, saves and posts the score once. OnGUI draws either the HUD
 * (time bar, rank, high score, keys found, pickup banners) or the paused menu, whose clicks are
 * polled in DetectMenuClick after a one-second input block. Other objects drive the state through
 * findObject, setDied and the notifyHandler methods, while two coroutines fetch and update the
 * global rank over HTTP.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Start also looks up FacebookConnector and SepiaToneEffect on this same GameObject and plays
/// music through its AudioSource, so those must sit beside the required Camera.
/// </summary>
[RequireComponent(typeof(Camera))]
public class InGameMenuHandler : MonoBehaviour
{
    //Constants
    private const int AUDIO_CLIP_BACKGROUND_MUSIC = 0;
    private const int AUDIO_CLIP_PAUSED_MUSIC = 1;


    /// <summary>
    /// True whenever the menu is shown: manual pause, time-up, death or round completion. It stops
    /// the level clock in Update and switches OnGUI from the HUD to the menu.
    /// </summary>
    bool isPaused;
    /// <summary>
    /// Level length in seconds. It is also the divisor for the time-bar scale, so it must be
    /// non-zero.
    /// </summary>
    public float secondsForTheLevel = 180;
    /// <summary>
    /// When foundedChestsCount reaches this value, the end effect spawns, the key banner switches
    /// to the door texture, and a findObject call with an empty ID can complete the round.
    /// </summary>
    public int RequiredChests = 3;
    public GameObject EndEffectPrefab;//When All Chests Are Collected

    public string currentLevelName = "01_01";
    public string nextLevelToLoad = "01_02";

    public Texture pauseMenuBGTexture;
    public Texture ButtonContinue;
    public Texture ButtonRestart;
    public Texture ButtonMenu;
    public Texture ButtonMute;

    public GUIStyle PauseMenuTitleStyle;
    public GUIStyle PauseMenuItemStyle;

    Texture2D fadeTexture;
    float menuOffsetX;

    public GUIStyle foundedItemsStyle;
    public GUIStyle timeLeftStyle;

    public Texture guiTextureBackgroundTimeSlider;
    public Texture guiTextureCurrentTimeSlider;

    /// <summary>
    /// When false, Update returns at once, so there are no pause keys, no clock and no scoring.
    /// OnGUI still runs.
    /// </summary>
    public bool isEnabled = true;

    /// <summary>
    /// Seconds of unpaused play so far, advanced by Time.time deltas from lastRecordedSecond. The
    /// extra-time pickup can lower it.
    /// </summary>
    float currentEllapsedSeconds;
    float lastRecordedSecond;
    /// <summary>
    /// Pixels of time bar per remaining second, equal to maxTimeWidth / secondsForTheLevel. With
    /// 246 and 180 this is about 1.367.
    /// </summary>
    float currentTimeWidthScale;
    /// <summary>
    /// Full fill width. The slider background is 250 wide and the fill is inset 2 pixels on each
    /// side.
    /// </summary>
    float maxTimeWidth = 246;
    float currentTimeWidth;

    /// <summary>
    /// Fixed screen rects shared by drawing and hit-testing. Unlike the item labels beside them,
    /// they do not move with menuOffsetX. They do not overlap (y 120 to 180, 190 to 250, 260 to
    /// 320), so one press hits at most one of them.
    /// </summary>
    Rect RectFirstButton = new Rect(20, 120, 60, 60);
    Rect RectSecondButton = new Rect(20, 190, 60, 60);
    Rect RectThirdButton = new Rect(20, 260, 60, 60);

    int foundedChestsCount;

    /// <summary>
    /// Holds the GameObjects passed to findObject for each key found; they are destroyed together
    /// when the round completes.
    /// </summary>
    System.Collections.ArrayList foundedChests = new System.Collections.ArrayList();

    public Texture foundChestTexture;
    public Texture findDoorTexture;
    public Texture timeUpTexture;
    public Texture diedTextTexture;
    public Texture levelCompletedTexture;
    public Texture extraSpeedTexture;
    public Texture extraTimeTexture;

    bool menuAnimationBegun;
    /// <summary>
    /// One width shared by all three banner animations, growing from 0 to 256.
    /// </summary>
    float currentChestFoundAnimWidth;
    bool playChestFoundAnimation;
    bool playExtraSpeedAnimation;
    bool playExtraTimeAnimation;

    bool isTimeUp;
    bool isDied;
    bool isRoundCompleted;

    /// <summary>
    /// Time.time when the round-complete call arrived in findObject. Update treats any non-zero
    /// value as the signal to show the end menu.
    /// </summary>
    float timeFinishGameAnimTime;


    SceneLoaderEngine engine;

    GameObject EraModel;

    /*New Members Score Related*/
    GUIStyle highScoreTextStyle;
    GUIStyle highScoreEndingTextStyle;
    GUIStyle highScoreEndingTextStyleSmall;
    GUIStyle highScoreEndingContentTextStyle;

    string highScoreDisplayHelperString = string.Empty;

    /// <summary>
    /// The stored record for currentLevelName, loaded in Start. Update writes CurrentScore into it
    /// and, when the old value is beaten, HighScore.
    /// </summary>
    public ScoreObject currentScore;
    bool newHighScore = false;

    /*New members, menu drawing on round completed*/
    float HUDRoundCompletedRectPosXHighScoreTitle;
    float HUDRoundCompletedRectPosXMain;
    Rect HUDRoundCompletedRectMain;
    Rect HUDRoundCompletedRectHighScore;
    Rect HUDRoundCompletedRectHighScoreSecond;
    Rect HUDRoundCompletedRectHighScoretThirth;
    Rect HUDRoundCompletedRectHighScoreFourth;

    //================================================
    AAJoyStickController eraJoyStick;
    ThirdPersonControllerAdvanced eraController;
    /// <summary>
    /// Time.realtimeSinceStartup when a menu opened, and ButtonClickIsAvailable rejects clicks for
    /// one second after it. Real time is used because Time.timeScale is 0 once the menu has slid
    /// in. Zero means no block.
    /// </summary>
    float blockUserInputStartTime;

    /// <summary>
    /// Makes the round-complete branch of Update run only once, even though timeFinishGameAnimTime
    /// stays non-zero.
    /// </summary>
    bool gameCompletedIsSet = false;
    //Background Music Clips Pause & Play
    public AudioClip[] backgroundMusicClips;

    //-- Extra score
    int extraScore = 0; //<- Start score
    //-------------

    //New members, for facebook
    FacebookConnector currentConnector;
    SepiaToneEffect effectSepia;
    bool CanPlayBackgroundSound = true;
    bool CanPlaySoundEffect = true;
    /// <summary>
    /// Set after the round score is computed, so Update saves, posts and sends it only once.
    /// </summary>
    bool isScoreSet;
    /// <summary>
    /// After the first press, the post button is hidden and further presses are ignored.
    /// </summary>
    bool PostOnFacebookButtonClicked;
    JoyStickController EraJumpFireJoyStickController;
    //--------------------------------------

    // New members, For scaling the menu
    public float OriginalDesignedWidth = 1280.0f;
    public float OrigianlDesignedHeight = 800.0f;
    /// <summary>
    /// The larger of the screen's width and height ratios to the 1280 by 800 design size, used to
    /// scale the post button.
    /// </summary>
    private float targetAspect;

    //For Menu And Facebook Button
    public Texture PostOnFaceBookButtonTexture;
    /// <summary>
    /// Unscaled post button size in pixels. The NW and NH fields hold it scaled by targetAspect.
    /// </summary>
    private float PostOnFaceBookButtonTexture_OW = 429;
    private float PostOnFaceBookButtonTexture_OH = 187;
    private float PostOnFaceBookButtonTexture_NW = 0;
    private float PostOnFaceBookButtonTexture_NH = 0;
    private Rect Rect_PostOnFaceBookButtonTexture_HighScore;
    private Rect Rect_PostOnFaceBookButtonTexture_Default;
    /// <summary>
    /// Keeps repeated presses from starting more than one scene load.
    /// </summary>
    private bool isMainMenuClicked;

    //Models for getting rank
    private string current_rank_string = string.Empty;
    //---------------------

    // Use this for initialization
    void Start()
    {

        // Read first because PlayBackgroundMusic, called later in Start, checks
        // CanPlayBackgroundSound.
        CanPlayBackgroundSound = SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled);
        CanPlaySoundEffect = SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled);

        /*Without help finding hidden objects the path helpers go*/
        if (!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects))
        {
            // Every object tagged PathFinderHelper is removed when the help setting is off.
            // findObject also removes the helpers under each key found.
            foreach (GameObject pathHelper in GameObject.FindGameObjectsWithTag("PathFinderHelper"))
            {
                GameObject.Destroy(pathHelper);
            }
        }

        /*Create a Texture only 1 pixel by 1 pixel with a Red ARGB for the menu window's fade*/
        fadeTexture = new Texture2D(1, 1);
        fadeTexture.SetPixel(1, 1, new Color(244 / 255.0f, 121 / 255.0f, 74 / 255.0f, 64 / 255.0f));
        fadeTexture.Apply();

        /*Set the time width for the gui slider fill*/
        currentTimeWidthScale = maxTimeWidth / secondsForTheLevel;
        currentTimeWidth = maxTimeWidth;

        /*Determine the ellapsed seconds*/
        lastRecordedSecond = Time.time;
        currentEllapsedSeconds = 0;

        /*Determine the founded chests*/
        foundedChestsCount = 0;

        /*Reset the menu*/
        isPaused = false;
        isTimeUp = false;
        isRoundCompleted = false;

        /*Reset Game's Time Scale*/
        Time.timeScale = 1;

        /*Find the scene loader engine for the next level*/
        GameObject gmScene = GameObject.Find("SceneLoader");
        // Without a SceneLoader object, engine stays null and the next-level name is not passed
        // on.
        if (gmScene != null)
        {
            engine = (SceneLoaderEngine)gmScene.GetComponent(typeof(SceneLoaderEngine));
            engine.setLevelNameToLoad(nextLevelToLoad);
        }



        // The Player-tagged object must exist and carry ThirdPersonControllerAdvanced. Its
        // originalJoyStick is the joystick that pause disables and resume re-enables.
        EraModel = GameObject.FindGameObjectWithTag("Player");
        eraController = (ThirdPersonControllerAdvanced)EraModel.GetComponent(typeof(ThirdPersonControllerAdvanced));
        eraJoyStick = eraController.originalJoyStick;

        // The four score styles share the font of foundedItemsStyle and differ only in size,
        // colour and alignment.
        this.highScoreTextStyle = new GUIStyle();
        this.highScoreTextStyle.font = this.foundedItemsStyle.font;
        this.highScoreTextStyle.fontSize = 18;
        this.highScoreTextStyle.normal.textColor = new Color(255 / 255.0f, 121 / 255.0f, 7 / 255.0f, 255 / 255.0f);
        this.highScoreTextStyle.alignment = TextAnchor.MiddleRight;
        this.highScoreTextStyle.stretchWidth = true;
        this.highScoreTextStyle.stretchHeight = false;
        this.highScoreTextStyle.imagePosition = ImagePosition.TextOnly;
        this.highScoreTextStyle.richText = true;

        this.highScoreEndingTextStyle = new GUIStyle();
        this.highScoreEndingTextStyle.font = this.foundedItemsStyle.font;
        this.highScoreEndingTextStyle.fontSize = 28;
        this.highScoreEndingTextStyle.normal.textColor = new Color(255 / 255.0f, 121 / 255.0f, 7 / 255.0f, 255 / 255.0f);
        this.highScoreEndingTextStyle.alignment = TextAnchor.UpperCenter;
        this.highScoreEndingTextStyle.stretchWidth = true;
        this.highScoreEndingTextStyle.stretchHeight = false;
        this.highScoreEndingTextStyle.imagePosition = ImagePosition.TextOnly;
        this.highScoreEndingTextStyle.richText = true;

        this.highScoreEndingTextStyleSmall = new GUIStyle();
        this.highScoreEndingTextStyleSmall.font = this.foundedItemsStyle.font;
        this.highScoreEndingTextStyleSmall.fontSize = 24;
        this.highScoreEndingTextStyleSmall.normal.textColor = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
        this.highScoreEndingTextStyleSmall.alignment = TextAnchor.UpperCenter;
        this.highScoreEndingTextStyleSmall.stretchWidth = true;
        this.highScoreEndingTextStyleSmall.stretchHeight = false;
        this.highScoreEndingTextStyleSmall.imagePosition = ImagePosition.TextOnly;
        this.highScoreEndingTextStyleSmall.richText = true;

        this.highScoreEndingContentTextStyle = new GUIStyle();
        this.highScoreEndingContentTextStyle.font = this.foundedItemsStyle.font;
        this.highScoreEndingContentTextStyle.fontSize = 28;
        this.highScoreEndingContentTextStyle.normal.textColor = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
        this.highScoreEndingContentTextStyle.alignment = TextAnchor.UpperCenter;
        this.highScoreEndingContentTextStyle.stretchWidth = true;
        this.highScoreEndingContentTextStyle.stretchHeight = false;
        this.highScoreEndingContentTextStyle.imagePosition = ImagePosition.TextOnly;
        this.highScoreEndingContentTextStyle.richText = true;

        // Loaded here for the HUD high-score label. Update reloads it if it is still null at
        // scoring time.
        currentScore = ScoreHandler.Instance.GetHighScoreForLevel(currentLevelName);

        // The centre of the area right of the quarter-width panel, minus half the 256-wide banner;
        // the title rows subtract half of 128 instead. menuOffsetX is still 0 here. Example for a
        // 1280-wide screen: 320 + 960/2 = 800, so the banner starts at 672 and the rows at 736.
        this.HUDRoundCompletedRectPosXMain = (menuOffsetX + (Screen.width / 4) + ((Screen.width - (Screen.width / 4)) / 2)) - 128;
        this.HUDRoundCompletedRectPosXHighScoreTitle = (menuOffsetX + (Screen.width / 4) + ((Screen.width - (Screen.width / 4)) / 2)) - 64;



        // Rows stack downward from the banner's bottom edge. With the banner at y 10 and 128 high,
        // the rows start at 138, 170, 202 and 234.
        this.HUDRoundCompletedRectMain = new Rect(this.HUDRoundCompletedRectPosXMain, 10, 256, 128);
        this.HUDRoundCompletedRectHighScore = new Rect(this.HUDRoundCompletedRectPosXHighScoreTitle, (this.HUDRoundCompletedRectMain.y + this.HUDRoundCompletedRectMain.height), 128, 32);
        this.HUDRoundCompletedRectHighScoreSecond = new Rect(this.HUDRoundCompletedRectPosXHighScoreTitle, this.HUDRoundCompletedRectHighScore.y + this.HUDRoundCompletedRectHighScore.height, 128, 32);
        this.HUDRoundCompletedRectHighScoretThirth = new Rect(this.HUDRoundCompletedRectPosXHighScoreTitle, this.HUDRoundCompletedRectHighScoreSecond.y + this.HUDRoundCompletedRectHighScoreSecond.height, 128, 32);
        this.HUDRoundCompletedRectHighScoreFourth = new Rect(this.HUDRoundCompletedRectPosXHighScoreTitle, this.HUDRoundCompletedRectHighScoretThirth.y + this.HUDRoundCompletedRectHighScoretThirth.height, 128, 32);
       

        if (CanPlayBackgroundSound)
        {
            this.PlayBackgroundMusic(InGameMenuHandler.AUDIO_CLIP_BACKGROUND_MUSIC);
            audio.Play();
        }

        currentConnector = (FacebookConnector)(GetComponent(typeof(FacebookConnector)));
        effectSepia = (SepiaToneEffect)(GetComponent(typeof(SepiaToneEffect)));
        // Stays off until OnGUI first draws the menu.
        effectSepia.enabled = false;

        // The jump and fire pads on this controller are disabled when the round-complete menu is
        // drawn.
        EraJumpFireJoyStickController = EraModel.GetComponent(typeof(JoyStickController)) as JoyStickController;


        float targetAspect_Width = Screen.width / OriginalDesignedWidth;
        float targetAspect_Height = Screen.height / OrigianlDesignedHeight;


        // The button scales by the larger ratio. Example at 1920 by 1080: 1.5 against 1.35, so 1.5
        // is used.
        if (targetAspect_Width >= targetAspect_Height)
        {
            targetAspect = targetAspect_Width;
        }
        else
        {
            targetAspect = targetAspect_Height;
        }


        // Continuing the example: 429 × 1.5 = 643.5 floors to 643, and 187 × 1.5 = 280.5 floors to
        // 280.
        PostOnFaceBookButtonTexture_NW = Mathf.FloorToInt((PostOnFaceBookButtonTexture_OW * targetAspect));
        PostOnFaceBookButtonTexture_NH = Mathf.FloorToInt((PostOnFaceBookButtonTexture_OH * targetAspect));


        // Screen.width / 4 is integer division. Example at 1920 wide: width 1440, centre 480 + 720
        // = 1200, start 1200 - 321.5 = 878.5.
        float Width_1 = (Screen.width - (menuOffsetX + Screen.width / 4));
        float StartingX_1 = ((menuOffsetX + (Screen.width / 4) + (Width_1 / 2.0f)) - (PostOnFaceBookButtonTexture_NW / 2.0f));


        float Width_2 = (Screen.width - (menuOffsetX + Screen.width / 4));
        float StartingX_2 = ((menuOffsetX + (Screen.width / 4) + (Width_2 / 2.0f)) - (PostOnFaceBookButtonTexture_NW / 2.0f));


        // The high-score layout has three rows, so its button sits 10 pixels below the third row;
        // the default layout has four rows and its button sits below the fourth. With the
        // 1280-wide example rows, these are y 244 and 276.
        Rect_PostOnFaceBookButtonTexture_HighScore = new Rect(StartingX_1, this.HUDRoundCompletedRectHighScoretThirth.height + this.HUDRoundCompletedRectHighScoretThirth.y + 10, PostOnFaceBookButtonTexture_NW, PostOnFaceBookButtonTexture_NH);
        Rect_PostOnFaceBookButtonTexture_Default = new Rect(StartingX_2, this.HUDRoundCompletedRectHighScoreFourth.height + this.HUDRoundCompletedRectHighScoreFourth.y + 10, PostOnFaceBookButtonTexture_NW, PostOnFaceBookButtonTexture_NH);

        // == Load the current rank
        StartCoroutine(LoadRankAsync());
    }

    // Update is called once per frame
    void Update()
    {

        if (!isEnabled) return;

        // Once the player has died, the time is up or the round is complete, the pause key is
        // ignored, so the end menu cannot be dismissed with it.
        if (!isDied && !isRoundCompleted && !isTimeUp)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Joystick1Button7)) || ((Input.GetKeyDown(KeyCode.Q))))
            {
                // Opening the menu switches to the pause track, blocks the joystick and starts the
                // one-second click block. The slide-in itself happens in OnGUI.
                if (!isPaused)
                {
                    this.PlayBackgroundMusic(InGameMenuHandler.AUDIO_CLIP_PAUSED_MUSIC);
                    isPaused = true;
                    eraJoyStick.enabled = false;

                    this.blockUserInputStartTime = Time.realtimeSinceStartup;

                }
                else
                {
                    // Closing the menu restores the level track and resumes through
                    // ResetMenuAnimation.
                    this.PlayBackgroundMusic(InGameMenuHandler.AUDIO_CLIP_BACKGROUND_MUSIC);
                    ResetMenuAnimation();
                }
            }

        }

        /*Set scores*/
        if (isRoundCompleted && !isScoreSet)
        {
            // The base score comes from ScoreHandler using the configured length and the elapsed
            // seconds; pickup bonuses are then added.
            int tmpScore = ScoreHandler.CalculateScore(secondsForTheLevel, currentEllapsedSeconds);
            tmpScore += this.extraScore;

            if (currentScore == null)
            {
                currentScore = ScoreHandler.Instance.GetHighScoreForLevel(currentLevelName);
            }
            currentScore.CurrentScore = tmpScore;

            // BEGIN========= Handle Rank Here
            StartCoroutine(SaveScoreAndGetRankAsync(tmpScore));
            // END========= Handle Rank Here


            if (tmpScore > currentScore.HighScore)
            {
                // Only a strictly higher score is saved. An equal or lower score changes
                // CurrentScore in memory only.
                currentScore.HighScore = tmpScore;

                ScoreHandler.Instance.SaveScore(currentScore);

                this.newHighScore = true;
            }

            // Scores are posted automatically only when the Facebook setting is on. The
            // new-high-score flag decides which post call is used.
            if (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
            {
                if (newHighScore)
                {
                    currentConnector.PostHighScoreAuto(ScoreHandler.GetFixedLevelName(currentLevelName), tmpScore);
                }
                else
                {
                    currentConnector.PostScoreAuto(ScoreHandler.GetFixedLevelName(currentLevelName), tmpScore);
                }
            }

            this.isScoreSet = true;
        }


        /*Follow the game time*/
        if (!isPaused)
        {
            // The clock advances by Time.time deltas. Resuming restarts it from the current time
            // (ResetMenuAnimation), so no time accrues while paused.
            currentEllapsedSeconds = currentEllapsedSeconds + (Time.time - lastRecordedSecond);
            lastRecordedSecond = Time.time;
            // Remaining seconds times the scale. With 90 s left of 180, the fill is half of 246,
            // which is 123 pixels.
            currentTimeWidth = (secondsForTheLevel - (currentEllapsedSeconds)) * currentTimeWidthScale;
            // Time-up pauses without setting isDied, so playerIsDead becomes true and the menu
            // offers only Restart and Main Menu.
            if (currentEllapsedSeconds >= secondsForTheLevel)
            {
                // The time-up menu gets its own one-second input block.
                this.blockUserInputStartTime = Time.realtimeSinceStartup;
                isPaused = true;
                isTimeUp = true;
                eraJoyStick.enabled = false;
            }
        }

        // Set by findObject when the round completes. The end menu is opened here so it goes
        // through the normal pause path in OnGUI.
        if (timeFinishGameAnimTime != 0 && !this.gameCompletedIsSet)
        { //Game completed begin
            this.isRoundCompleted = true;
            this.isPaused = true;

            this.blockUserInputStartTime = Time.realtimeSinceStartup;

            eraJoyStick.enabled = false;
            this.gameCompletedIsSet = true;
        }
    }

    public void AddExtraScore(int ScoreToAdd)
    {
        // The bonus counts only if it is added before Update computes the round score.
        this.extraScore += ScoreToAdd;
    }

    /// <summary>
    /// Restarts the AudioSource with the given clip index. Does nothing when background sound is
    /// off in settings.
    /// </summary>
    private void PlayBackgroundMusic(int AUDIO_CLIP)
    {
        if (CanPlayBackgroundSound)
        {
            this.audio.Stop();
            this.audio.clip = backgroundMusicClips[AUDIO_CLIP];
            this.audio.Play();
        }
    }

    void OnGUI()
    {
        if (isPaused)
        {

            // Sepia is applied while any menu is up.
            if (!effectSepia.enabled)
            {
                effectSepia.enabled = true;
            }

            // On each new opening, the panel starts one full screen width to the left.
            if (!menuAnimationBegun)
            {
                menuOffsetX = -Screen.width;
                menuAnimationBegun = true;
            }

            // The panel slides right at 1000 pixels per second of Time.deltaTime; once past 0 it
            // snaps to 0 and freezes game time. On a 1280-wide screen this takes about 1.28 s.
            if (menuOffsetX < 0)
            {
                menuOffsetX += Time.deltaTime * 1000;
            }
            else if (menuOffsetX > 0)
            {
                menuOffsetX = 0;
                Time.timeScale = 0;
            }

            DrawPausedMenu();
            DetectMenuClick();

        }
        else
        {
            if (effectSepia.enabled)
            {
                // After resuming, WaitAndDisableSephia turns the sepia effect off two seconds
                // later.
                this.StartCoroutine(WaitAndDisableSephia(2.0f));
            }
            DrawInGameHUD();
        }
    }


    /// <summary>
    /// WaitForSeconds uses scaled time, which runs again after resume because timeScale is back at
    /// 1.
    /// </summary>
    IEnumerator WaitAndDisableSephia(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        effectSepia.enabled = false;
    }

    private void DetectAndClickHighScoreButton(Vector2 mousePosition, Touch currentTouch)
    {
        // Reachable only after round completion, while connected to Facebook and before the first
        // press. Touch positions have a bottom-left origin, so y is flipped into GUI space;
        // mousePosition arrives already flipped. The rect tested matches the layout drawn in
        // DrawPausedMenu.
        if (isRoundCompleted && !PostOnFacebookButtonClicked && SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
        {

            if (this.newHighScore)
            {
                if ((Rect_PostOnFaceBookButtonTexture_HighScore.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y))) || ((Rect_PostOnFaceBookButtonTexture_HighScore.Contains(mousePosition))))
                {
                    this.PostOnFacebookButtonClicked = true;
                    currentConnector.PostHighScoreManual(ScoreHandler.GetFixedLevelName(currentLevelName), currentScore.CurrentScore);
                }
            }
            else if ((Rect_PostOnFaceBookButtonTexture_Default.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y))) || (Rect_PostOnFaceBookButtonTexture_Default.Contains(mousePosition)))
            {
                this.PostOnFacebookButtonClicked = true;
                currentConnector.PostScoreManual(ScoreHandler.GetFixedLevelName(currentLevelName), currentScore.CurrentScore);
            }
        }
    }

    private void DetectAndClickFirstPausedMenuItemButton(Vector2 mousePosition, Touch currentTouch)
    {
        // The first slot changes meaning. It is Continue while alive mid-level, next level after
        // round completion, and Restart after death or time-up, matching the textures
        // DrawPausedMenu draws there.
        if ((RectFirstButton.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y))) || ((RectFirstButton.Contains(mousePosition))))
        {
            if (!playerIsDead())
            {
                if (!this.isRoundCompleted)
                {
                    ButtonClickContinue();
                }
                else
                {
                    ButtonClickLoadNextLevel();
                }
            }
            else
            {
                ButtonClickRestart();
            }
        }
    }

    private bool ButtonClickIsAvailable()
    {
        // Returns false for one second after blockUserInputStartTime and clears the block on the
        // first check after that. Example: with the block set at 10.0 s, a click at 10.8 s is
        // ignored and one at 11.2 s passes and resets the field to 0.
        if (this.blockUserInputStartTime != 0f)
        {
            if ((blockUserInputStartTime + 1.0f) >= Time.realtimeSinceStartup)
            {
                return false;
            }
            else
            {
                blockUserInputStartTime = 0f;
                return true;
            }
        }
        else
        {
            return true;
        }
    }

    void DetectMenuClick()
    {
        // Polled on every OnGUI call while the menu is up.
        if (!this.ButtonClickIsAvailable()) return;

        Vector2 mousePosition = Vector2.zero;
        // A zero mousePosition stands for no mouse press. A default Touch sits at the origin,
        // which flips to (0, Screen.height), left of all three buttons at x 20.
        if (Input.GetMouseButtonDown(0))
        {
            mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        }




        if ((Input.touchCount != 0) || (mousePosition != Vector2.zero))
        {
            Touch currentTouch = new Touch();

            if (Input.touchCount != 0)
            {
                currentTouch = Input.GetTouch(0);
            }

            //New, score menu
            DetectAndClickHighScoreButton(mousePosition, currentTouch);
            DetectAndClickFirstPausedMenuItemButton(mousePosition, currentTouch);

            /*Click second button*/
            if ((RectSecondButton.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y))) || ((RectSecondButton.Contains(mousePosition))))
            {
                // The second slot is Restart while alive and Main Menu after death or time-up.
                if (!playerIsDead())
                {
                    ButtonClickRestart();
                }
                else
                {
                    ButtonClicMainMenu();
                }
            }
            /*Click third button*/
            if ((RectThirdButton.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y))) || ((RectThirdButton.Contains(mousePosition))))
            {
                // The third slot exists only while the player is alive; nothing is drawn there
                // otherwise.
                if (!playerIsDead())
                {
                    ButtonClicMainMenu();
                }
            }
        }
    }

    void ButtonClickContinue()
    {
        ResetMenuAnimation();
    }

    void ButtonClickRestart()
    {
        // Clears the round state and the joystick block, then reloads the current scene
        // asynchronously.
        ResetMenuAnimation();
        foundedChestsCount = 0;
        isPaused = false;
        isTimeUp = false;
        isRoundCompleted = false;
        isDied = false;
        foundedChests = new System.Collections.ArrayList();
        currentTimeWidthScale = maxTimeWidth / secondsForTheLevel;
        currentTimeWidth = maxTimeWidth;
        lastRecordedSecond = Time.time;
        currentEllapsedSeconds = 0;
        newHighScore = false;
        blockUserInputStartTime = 0f;
        currentScore = ScoreHandler.Instance.GetHighScoreForLevel(currentLevelName);
        eraJoyStick.enabled = true;
        this.isMainMenuClicked = false;

        Application.LoadLevelAsync(Application.loadedLevel);
    }
    void ButtonClicMainMenu()
    {
        // Only the first press starts loading the level selector, because clicks keep being polled
        // on every GUI call until the load completes.
        if (!this.isMainMenuClicked)
        {
            Application.LoadLevelAsync("menu_level_selector");
            this.isMainMenuClicked = true;
        }
    }
    void ButtonClickLoadNextLevel()
    {
        // Loads the scene named launcher directly. nextLevelToLoad was handed to the
        // SceneLoaderEngine in Start.
        Application.LoadLevel("launcher");
    }

    void ResetMenuAnimation()
    {
        isPaused = false;
        eraJoyStick.enabled = true;
        // Clearing this makes the next pause slide in from the left again, and timeScale 1 undoes
        // the freeze applied once the panel reached 0.
        menuAnimationBegun = false;
        menuOffsetX = 0;
        Time.timeScale = 1;
        lastRecordedSecond = Time.time;
    }

    /// <summary>
    /// Time-up and death share one menu layout that offers only Restart and Main Menu.
    /// </summary>
    bool playerIsDead() { return isTimeUp || isDied; }

    void DrawPausedMenu()
    {
        // Status banners are drawn first, then the panel, buttons and overlays, with the post
        // button last so it sits on top.
        if (isTimeUp && !isDied)
        {
            // The centre of the area right of the panel, minus half the 500-wide banner. It
            // follows menuOffsetX, so it slides in with the panel.
            float timeUpStartX = (menuOffsetX + (Screen.width / 4) + ((Screen.width - (Screen.width / 4)) / 2)) - 250;
            GUI.DrawTexture(new Rect(timeUpStartX, Screen.height / 2 - 50, 500, 100), timeUpTexture);
        }
        if (isDied)
        {
            float timeUpStartX = (menuOffsetX + (Screen.width / 4) + ((Screen.width - (Screen.width / 4)) / 2)) - 250;
            GUI.DrawTexture(new Rect(timeUpStartX, Screen.height / 2 - 50, 500, 100), diedTextTexture);
        }

        if (this.isRoundCompleted)
        {
            // Disables the player's jump and fire pads while the round-complete screen is up.
            EraJumpFireJoyStickController.currentFirePad.enabled = false;
            EraJumpFireJoyStickController.currentJumpPad.enabled = false;

            GUI.DrawTexture(this.HUDRoundCompletedRectMain, this.levelCompletedTexture);

            // A new high score uses three rows and other results use four. The post-button rects
            // built in Start sit below the matching last row.
            if (this.newHighScore)
            {
                GUI.Label(this.HUDRoundCompletedRectHighScore, "New Highscore", highScoreEndingTextStyle);
                GUI.Label(this.HUDRoundCompletedRectHighScoreSecond, currentScore.HighScore.ToString(), highScoreEndingContentTextStyle);
                GUI.Label(this.HUDRoundCompletedRectHighScoretThirth, "Global Rank: #" + this.current_rank_string, highScoreEndingTextStyleSmall);
                
            }
            else
            {
                if (highScoreEndingTextStyle != null)
                {
                    GUI.Label(this.HUDRoundCompletedRectHighScore, "Your Score", highScoreEndingTextStyle);
                }
                else
                    Debug.LogWarning("Wrong Variables Recieved");

                if (highScoreEndingContentTextStyle != null)
                {
                    GUI.Label(this.HUDRoundCompletedRectHighScoreSecond, currentScore.CurrentScore.ToString(), highScoreEndingContentTextStyle);
                }
                else
                    Debug.LogWarning("Wrong Variables Recieved");

                if (highScoreEndingTextStyle != null)
                {
                    GUI.Label(this.HUDRoundCompletedRectHighScoretThirth, "Highscore: " + currentScore.HighScore.ToString(), highScoreEndingTextStyle);
                }
                else
                    Debug.LogWarning("Wrong Variables Recieved");

                GUI.Label(this.HUDRoundCompletedRectHighScoreFourth, "Global Rank: #" + this.current_rank_string, highScoreEndingTextStyleSmall);
            }
        }


        // The panel spans the left quarter of the screen and moves with menuOffsetX.
        GUI.DrawTexture(new Rect(menuOffsetX, 0, Screen.width / 4, Screen.height), pauseMenuBGTexture, ScaleMode.StretchToFill);
        GUI.Label(new Rect(menuOffsetX, 10, Screen.width / 4, 100), "Level" + "\n" + ScoreHandler.GetFixedLevelName(Application.loadedLevelName), PauseMenuTitleStyle);

        if (!playerIsDead())
        {
            GUI.DrawTexture(RectFirstButton, ButtonContinue);
            GUI.Label(new Rect(menuOffsetX + 90, 120, Screen.width / 4 - 90, 60), "Continue", PauseMenuItemStyle);

            GUI.DrawTexture(RectSecondButton, ButtonRestart);
            GUI.Label(new Rect(menuOffsetX + 90, 190, Screen.width / 4 - 90, 60), "Restart", PauseMenuItemStyle);

            GUI.DrawTexture(RectThirdButton, ButtonMenu);
            GUI.Label(new Rect(menuOffsetX + 90, 260, Screen.width / 4 - 90, 60), "Main Menu", PauseMenuItemStyle);

        }
        else
        {
            GUI.DrawTexture(RectFirstButton, ButtonRestart);
            GUI.Label(new Rect(menuOffsetX + 90, 120, Screen.width / 4 - 90, 60), "Restart", PauseMenuItemStyle);

            GUI.DrawTexture(RectSecondButton, ButtonMenu);
            GUI.Label(new Rect(menuOffsetX + 90, 190, Screen.width / 4 - 90, 60), "Main Menu", PauseMenuItemStyle);
        }

        GUI.DrawTexture(new Rect(menuOffsetX + 10, 100, Screen.width / 4 - 20, 5), fadeTexture);
        // Tints everything to the right of the panel with the fade texture.
        GUI.DrawTexture(new Rect(menuOffsetX + Screen.width / 4, 0, Screen.width - Screen.width / 4, Screen.height), fadeTexture);

        // Uses the same condition as DetectAndClickHighScoreButton, so the button is drawn only
        // when it can be pressed.
        if (this.isRoundCompleted && !this.PostOnFacebookButtonClicked && SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook))
        {
            GUI.color = new Color(1.0f, 1.0f, 1.0f, 1f);
            if (this.newHighScore)
            {
                GUI.DrawTexture(Rect_PostOnFaceBookButtonTexture_HighScore, this.PostOnFaceBookButtonTexture);
            }
            else
            {
                GUI.DrawTexture(Rect_PostOnFaceBookButtonTexture_Default, this.PostOnFaceBookButtonTexture);
            }
            
        }

        
    }

    void DrawInGameHUD()
    {
        // Draws the top-left time bar, the rank, high score and key count on the right, and any
        // pickup banner.
        highScoreDisplayHelperString = "HighScore: ";

        // A stored high score of 0 or less is shown as N/A.
        if (currentScore != null && currentScore.HighScore > 0)
        {
            highScoreDisplayHelperString += currentScore.HighScore.ToString();
        }
        else
        {
            highScoreDisplayHelperString += " N/A";
        }

        foundedItemsStyle.fontSize = 18;

        //Time left
        GUI.Label(new Rect(10, 10, 80, 20), "Time Left", timeLeftStyle);
        GUI.DrawTexture(new Rect(90, 5, 250, 25), guiTextureBackgroundTimeSlider);
        GUI.DrawTexture(new Rect(92, 7, currentTimeWidth, 21), guiTextureCurrentTimeSlider);

        //highscore

        GUI.Label(new Rect(Screen.width - 60, 10, 50, 30), "Global Rank: #" + this.current_rank_string, highScoreTextStyle);
        GUI.Label(new Rect(Screen.width - 60, 30, 50, 30), highScoreDisplayHelperString, highScoreTextStyle);
        GUI.Label(new Rect(Screen.width - 60, 50, 50, 30), "Founded Keys: " + foundedChestsCount + " / " + RequiredChests, foundedItemsStyle);


        // The banners run independently but share currentChestFoundAnimWidth, so when more than
        // one is active, each adds its own increment in the same call.
        AnimateChestFound();
        AnimateExtraSpeedAnim();
        AnimateExtraTimeAnim();
    }

    void AnimateChestFound()
    {
        // Once all required keys are found, the banner shows the door texture instead of the key
        // texture.
        Texture targetTexture = foundChestTexture;
        if (foundedChestsCount == RequiredChests)
        {
            targetTexture = findDoorTexture;
        }

        if (!playChestFoundAnimation) return;
        // The centred banner grows by 200 pixels per second of deltaTime until it is 256 wide,
        // about 1.28 s, then stops and resets the shared width.
        if (currentChestFoundAnimWidth >= 256)
        {
            playChestFoundAnimation = false;
            currentChestFoundAnimWidth = 0;
        }
        else
        {
            currentChestFoundAnimWidth += Time.deltaTime * 200;
        }
        GUI.DrawTexture(new Rect((Screen.width / 2) - (currentChestFoundAnimWidth / 2), 20, currentChestFoundAnimWidth, 128), targetTexture);
    }

    void AnimateExtraSpeedAnim()
    {

        // Grows the same way as the key banner; started by notifyHandlerFromExtraSpeed.
        if (!playExtraSpeedAnimation) return;
        if (currentChestFoundAnimWidth >= 256)
        {
            playExtraSpeedAnimation = false;
            currentChestFoundAnimWidth = 0;
        }
        else
        {
            currentChestFoundAnimWidth += Time.deltaTime * 200;
        }
        GUI.DrawTexture(new Rect((Screen.width / 2) - (currentChestFoundAnimWidth / 2), 20, currentChestFoundAnimWidth, 128), extraSpeedTexture);
    }

    void AnimateExtraTimeAnim()
    {
        // Grows the same way as the key banner; started by notifyHandlerFromExtraTime.
        if (!playExtraTimeAnimation) return;
        if (currentChestFoundAnimWidth >= 256)
        {
            playExtraTimeAnimation = false;
            currentChestFoundAnimWidth = 0;
        }
        else
        {
            currentChestFoundAnimWidth += Time.deltaTime * 200;
        }
        GUI.DrawTexture(new Rect((Screen.width / 2) - (currentChestFoundAnimWidth / 2), 20, currentChestFoundAnimWidth, 128), extraTimeTexture);
    }

    //Extra Speed
    public void notifyHandlerFromExtraSpeed()
    {
        // Adds the 2500 bonus, starts the banner and plays sound clip 0 when effects are on.
        // Player speed itself is not changed here.
        this.AddExtraScore(2500);
        playExtraSpeedAnimation = true;

        if (CanPlaySoundEffect)
        {
            eraController.eraSoundController.PlayAudioClip(0);
        }
    }

    //Extra Time
    public void notifyHandlerFromExtraTime(float extraTime)
    {
        this.AddExtraScore(2500);
        // Example: 20 with a 180 s level removes 36 elapsed seconds. The result is clamped at 0,
        // so the bar never shows more than the full time.
        currentEllapsedSeconds = currentEllapsedSeconds - ((secondsForTheLevel) * (extraTime / 100.0f)); //extraTime is percentage.
        if (currentEllapsedSeconds < 0)
        {
            currentEllapsedSeconds = 0;
        }
        playExtraTimeAnimation = true;

        if (CanPlaySoundEffect)
        {
            eraController.eraSoundController.PlayAudioClip(0);
        }
    }

    public void findObject(string uniqueID, GameObject sender)
    {
        // A non-empty ID records a key found. An empty ID completes the round, but only once the
        // count has reached RequiredChests. The ID is not checked for duplicates, so each call
        // with an ID adds to the count.
        if (uniqueID == string.Empty)
        {
            if (foundedChestsCount == RequiredChests)
            {
                // The stored key objects are destroyed and the time is recorded; Update then opens
                // the end menu.
                foreach (GameObject obj in foundedChests)
                {
                    GameObject.Destroy(obj);
                }
                timeFinishGameAnimTime = Time.time;
            }
        }
        else
        {
            foundedChests.Add(sender);
            foundedChestsCount++;
            playChestFoundAnimation = true;

            if (CanPlaySoundEffect)
            {
                eraController.eraSoundController.PlayAudioClip(4);
            }

            //DESTROY PATH HELPER
            foreach (Transform objTran in sender.transform)
            {
                // Removes path helpers that are direct children of the key found.
                if (objTran.tag == "PathFinderHelper")
                {
                    GameObject.Destroy(objTran.gameObject);
                }
            }

            // The end effect spawns at the player only when the count equals RequiredChests, so a
            // count beyond it does not spawn another.
            if (foundedChestsCount == RequiredChests)
            {
                GameObject.Instantiate(EndEffectPrefab, EraModel.transform.position, EraModel.transform.rotation);

            }
        }
    }

    public void setDied()
    {
        // Repeated calls return early, so the click block is not restarted.
        if (isDied) return;
        this.blockUserInputStartTime = Time.realtimeSinceStartup;
        isDied = true;

        isPaused = true;
        // Death overrides time-up, so DrawPausedMenu shows only the died banner.
        isTimeUp = false;
        eraJoyStick.enabled = false;
    }

    public int getFoundedChests()
    {
        return foundedChestsCount;
    }

    IEnumerator LoadRankAsync()
    {
        // Requests the rank for the loaded level and polls once per frame until the download
        // finishes.
        string _url = SettingsManager.Instance.BuildGetRankURL(ScoreHandler.GetFixedLevelName(Application.loadedLevelName));
        WWW stream = new WWW(_url);
        while (!stream.isDone)
        {
            yield return null;
        }
        int _Rank = 0;
        // A non-numeric or empty reply parses as 0 and leaves the rank text unchanged.
        int.TryParse(stream.text, out _Rank);
        if (_Rank > 0)
        {
            this.current_rank_string = _Rank.ToString();
        }
    }

    IEnumerator SaveScoreAndGetRankAsync(int Score)
    {
        // Sends the level name and score in the URL. Update starts this once per round.
        string _url = SettingsManager.Instance.BuildSetRankURL(ScoreHandler.GetFixedLevelName(Application.loadedLevelName), Score);
        WWW stream = new WWW(_url);
        while (!stream.isDone)
        {
            yield return null;
        }
        // This converts the server's reply into the rank after saving the score. Only a positive
        // value replaces the displayed rank; a non-numeric reply leaves it as it is.
        int _Rank = 0;
        int.TryParse(stream.text, out _Rank);
        if (_Rank > 0)
        {
            this.current_rank_string = _Rank.ToString();
        }
    }
}
