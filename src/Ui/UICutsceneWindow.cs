/*
 * Plays scripted cutscenes made of frames, each with an image and a series of texts, and can show
 * scene-load status with a skip control. StartCutscene looks the cutscene up by id, loads its
 * music and background from Resources, picks the general or Asano layout and starts the first
 * frame. Update then runs a per-frame state machine: wait for the frame tween, count down each
 * text, wait for its fade out, reverse the tween, and go to the next frame or finish.
 * OnCutsceneFinished is reached at the end, through SkipCutscene or through a five-finger hold; it
 * stops the audio, fires OnCutsceneEnd and unloads the textures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
	public class UICutsceneWindow : UIBaseWindow
	{
        [SerializeField]
        Cutscene[]      allCutscene;

        [SerializeField]
        [Header("References Setup: ")]
        GameObject      containerGeneralCutscene;
        [SerializeField]
        UITexture       currentGeneralImage;
        [SerializeField]
        UITexture       backgroundImage;
        [SerializeField]
        UILabel         currentGeneralText;
        [SerializeField]
        TweenAlpha      cutsceneFadeTweenAlpha;
        [SerializeField]
        TweenPosition   parallaxTweenPositon;

        [Header("Asano")]
        [SerializeField]
        GameObject      containerAsanoCutscene;
        [SerializeField]
        UITexture       currentAsanoImage;
        [SerializeField]
        UILabel         currentAsanoText;
        [SerializeField]
        TweenPosition   wallTweenPosition;
        [SerializeField]
        UITexture       wallTexture;

        [Header("LoadingScreen")]
        [SerializeField]
        GameObject   loadingScreen;
        [SerializeField]
        GameObject   statusGameObject;
        [SerializeField]
        UILabel      gameStatusLabel;
        [SerializeField]
        Collider     skipButton;
        [SerializeField]
        string       messageForLoading  = "Now Loading...";
        [SerializeField]
        string       messageForGameReady= "Game Ready!";

        GameStatusLabels    gameStatus;                                  //For differenciate the game status
        bool            updateGameStatusDuringLoad;                      //Flag for update the mesages that the player sees until the load end.
        float           lastProgress;                                    //The edge progress of the load for changing the GameStatus

        /// <summary>
        /// Points at either the general or the Asano text label, chosen in StartCutscene; every
        /// text step goes through it.
        /// </summary>
        UILabel         currentText;
        /// <summary>
        /// The TweenAlpha on currentText, played forward for each text's fade in and reversed for
        /// its fade out.
        /// </summary>
        TweenAlpha      textTweenAlpha;

        /// <summary>
        /// CalculateTextTime multiplies this by the text length and raises the result to at least
        /// MIN_TIME_TEXT.
        /// </summary>
        const float     TIME_PER_CHARS              = 0.07f;
        const float     MIN_TIME_TEXT               = 1f;

        /// <summary>
        /// Assumed length of one fade, used only to size the parallax duration in
        /// CalculateParallaxDuration.
        /// </summary>
        const float     FADE_TIME                   = 1f;

        /// <summary>
        /// Seconds of unscaled time that five touches must be held before the cutscene ends.
        /// </summary>
        const float     SKIP_ALL_TIME               = 1f;
        bool            onSkipAllDelay              = false;
        float           skipAllStartTime            = 0;

        // References
        AudioSource                      currentAudio;

        //Script
        Cutscene                currentCutscene;
        Frame                   currentFrame;

        /// <summary>
        /// Indices into currentCutscene.frames and currentFrame.texts; IsLastFrame and IsLastText
        /// compare them with the last index of their array.
        /// </summary>
        int                     currentFrameIndex;
        int                     currentFrameTextIndex;
        /// <summary>
        /// Remaining reading time of the current text in seconds, set by SetCurrentFrameText and
        /// counted down while in TEXT_FADE_IN.
        /// </summary>
        float                   currentTime;

        /// <summary>
        /// The parallax tween's inspector start, captured in Awake before any frame overwrites it,
        /// so every frame's parallax builds on the same base.
        /// </summary>
        Vector3                 parallaxStartPosition;

        bool                    isGeneralCutscene;

        /// <summary>
        /// Invoked by OnCutsceneFinished before the textures are unloaded.
        /// </summary>
        public Action           OnCutsceneEnd;

        Dictionary<CutsceneManager.CutsceneEnum, Cutscene> cutsceneDictionary;

        CutsceneState           cutsceneState;

        /// <summary>
        /// Only while this is set does Update poll LoadingSceneManager for load progress.
        /// </summary>
        bool                    isLoadCutscene;

        public override void Initialize()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }
        public override void Show()
        {
            Activate();
            Panel.alpha = 1;
            EnableInteraction();
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        void Awake()
        {
            // The AudioSource on this object plays each cutscene's music; StartCutscene unloads
            // the previous clip before loading the next.
            currentAudio                = gameObject.GetComponent<AudioSource>();

            cutsceneDictionary = new Dictionary<CutsceneManager.CutsceneEnum, Cutscene>();
            for (int i = 0; i < allCutscene.Length; i++)
            {
                RegisterCutscene(allCutscene[i]);
            }


            parallaxStartPosition       =  parallaxTweenPositon.from;
            onSkipAllDelay              = false;
            cutsceneState               = CutsceneState.NONE;
            // Forced because gameStatus already starts as NONE, and an unforced call with the same
            // value would neither clear the label nor disable the skip collider.
            SetGameStatus(GameStatusLabels.NONE, true);

            if (statusGameObject != null)
            {
                statusGameObject.SetActive(false);
            }
            if (skipButton != null)
            {
                skipButton.enabled = false;
            }

            isLoadCutscene              = false;
            // Load-status tracking starts on; it turns off once GAME_READY is reached, or when
            // StartCutscene shows the skip control from the beginning.
            updateGameStatusDuringLoad  = true;

        }

        /// <summary>
        /// A status is applied only when it differs from the current one or forceUpdate is set, so
        /// Update can call this every frame. For example, LOADING sets messageForLoading, disables
        /// the skip collider and shows the status object; GAME_READY enables the collider; NONE
        /// empties the label and hides the object.
        /// </summary>
        public void SetGameStatus(GameStatusLabels newStatus, bool forceUpdate = false)
        {
            if (gameStatus != newStatus || forceUpdate)
            {
                gameStatus = newStatus;
                if (gameStatusLabel != null)
                {
                    if (newStatus == GameStatusLabels.NONE)
                    {
                        gameStatusLabel.text = string.Empty;

                    }
                    else if (newStatus == GameStatusLabels.LOADING)
                    {
                        gameStatusLabel.text = messageForLoading;

                    }
                    else if (newStatus == GameStatusLabels.GAME_READY)
                    {
                        gameStatusLabel.text = messageForGameReady;
                    }
                }

                //Toggle the player's ability to press the button
                if (skipButton != null)
                {
                    if (newStatus == GameStatusLabels.GAME_READY)
                        skipButton.enabled = true;
                    else
                        skipButton.enabled = false;
                }
                if (statusGameObject != null)
                    statusGameObject.SetActive(newStatus != GameStatusLabels.NONE);

            }
        }

        public void ShowLoadingScreen()
        {
            loadingScreen.gameObject.SetActive(true);
        }

        public void StartCutscene(CutsceneManager.CutsceneEnum id, bool showSkipButtonFromBeginning, bool isLoadCutsceneParam)
        {
            AnalyticsManager.Instance.TrackInitialCodeFlow(12, "12) On Start of Cutscene.");

            isLoadCutscene              = isLoadCutsceneParam;
            
            // An unknown id only logs, and the previous cutscene and state stay untouched.
            if (cutsceneDictionary.ContainsKey(id))
            {

                currentCutscene    = cutsceneDictionary[id];
                currentFrameIndex  = 0;

                // The previous clip is unloaded first, so a cutscene with no audio name starts
                // with no clip at all.
                if (currentAudio.clip != null)
                {
                    Resources.UnloadAsset(currentAudio.clip);
                    currentAudio.clip = null;
                }

                if (!string.IsNullOrEmpty(currentCutscene.audioFilename))
                {
                    currentAudio.clip = (AudioClip)Resources.Load("Music/" + currentCutscene.audioFilename);
                    if (currentAudio.clip != null)
                        currentAudio.Play();
                    else
                        Debug.LogError("[UICutsceneWindow] Could not load audio clip: " + currentCutscene.audioFilename, this);
                }
                
                if (!string.IsNullOrEmpty(currentCutscene.backgroundFilename))
                {
                    backgroundImage.mainTexture = (Texture)Resources.Load("HUD/Cutscenes/" + currentCutscene.backgroundFilename);
                    if (backgroundImage.mainTexture == null)
                        Debug.LogError("[UICutsceneWindow] Could not load background image for " + currentCutscene.backgroundFilename);
                }

                // A true isNightmareCutscene selects the general layout, with image fade and
                // parallax; otherwise the Asano layout with its wall tween is used.
                isGeneralCutscene = currentCutscene.isNightmareCutscene;

                if (isGeneralCutscene)
                {
                    containerGeneralCutscene.SetActive(true);
                    currentText = currentGeneralText;               
                }
                else
                {
                    containerAsanoCutscene.SetActive(true);
                    currentText = currentAsanoText;
                }

                // The text starts invisible; the first text fades in only after the frame's
                // opening tween ends.
                currentText.alpha   = 0f;
                textTweenAlpha      = currentText.GetComponent<TweenAlpha>();
                if (textTweenAlpha == null)
                {
                    Debug.LogError("[UICutsceneWindow] Could not get TweenAlpha on Cutscene!", this);
                }

                // Reads frame 0 at once, so frames must not be empty; the state becomes
                // BLACK_FADE_OUT, and Update advances it from there.
                SetCurrentFrame(currentFrameIndex);

                // Forcing GAME_READY enables the skip collider immediately. Clearing
                // updateGameStatusDuringLoad stops Update from overwriting that status with load
                // progress.
                if (showSkipButtonFromBeginning)
                {
                    SetGameStatus(GameStatusLabels.GAME_READY, true);
                    updateGameStatusDuringLoad = false;
                }
            }
            else
                Debug.Log("[UICutsceneWindow] Not exist cutscene with this id " + id);
        }

        /// <summary>
        /// Loads the frame's image into the active layout's texture and unloads the image it
        /// replaces. It then starts the opening tween and, for the general layout, the parallax.
        /// </summary>
        void SetCurrentFrame(int i)
        {
            currentFrame                = currentCutscene.frames[i];
            currentFrameTextIndex       = 0;

            UITexture frameTexture;

            if (isGeneralCutscene)
            {
                frameTexture = currentGeneralImage;
            }
            else
            {
                // The wall texture is loaded on the first Asano frame only and kept until
                // OnCutsceneFinished unloads it.
                if (wallTexture.mainTexture == null)
                {
                    wallTexture.mainTexture = (Texture)Resources.Load("HUD/Cutscenes/wall");
                    if (wallTexture.mainTexture == null)
                        Debug.LogError("[UICutsceneWindow] Could not load wall texture for Cutscene.", this);
                }

                frameTexture = currentAsanoImage;
            }

            if (frameTexture.mainTexture != null)
            {
                Resources.UnloadAsset(frameTexture.mainTexture);
            }

            frameTexture.mainTexture    = (Texture)Resources.Load("HUD/Cutscenes/" + currentFrame.imageFilename);
            if (frameTexture.mainTexture == null)
                Debug.LogError("[UICutsceneWindow] Could not load texture for cutscene: " + currentFrame.imageFilename, this);


            if (isGeneralCutscene)
            {
                cutsceneFadeTweenAlpha.enabled = true;

                cutsceneFadeTweenAlpha.PlayForward();

                // The parallax is stretched over the frame's whole expected display time, so it
                // moves for as long as the frame's texts and fades last.
                StartParallax(CalculateParallaxDuration(currentFrame), currentFrame);
            }
            else
            {
                wallTweenPosition.enabled = true;
                wallTweenPosition.PlayForward();
            }


            SetCutsceneState(CutsceneState.BLACK_FADE_OUT);
        }

        void SetCutsceneState(CutsceneState newState)
        {
            cutsceneState = newState;
        }

        void Update()
        {
            // A tween component that is no longer active and enabled counts as finished playback;
            // the frame's current text, index 0, then starts.
            if (cutsceneState == CutsceneState.BLACK_FADE_OUT)
            {
                if (((isGeneralCutscene && !cutsceneFadeTweenAlpha.isActiveAndEnabled) || (!isGeneralCutscene && !wallTweenPosition.isActiveAndEnabled)))
                {
                    SetCurrentFrameText(currentFrameTextIndex);
                }
            }
            else if (cutsceneState == CutsceneState.TEXT_FADE_IN)
            {
                // When the countdown runs out the text fades out; OnTextSkiped can trigger the
                // same step earlier.
                if (currentTime > 0)
                {
                    currentTime -= Time.deltaTime;
                }
                else
                {
                    GoToNextText();
                }
            }
            else if (cutsceneState == CutsceneState.TEXT_FADE_OUT)
            {
                if (!textTweenAlpha.isActiveAndEnabled)
                {
                    // If more texts remain, the next one is shown. After the last text, the frame
                    // tween plays in reverse and the machine waits in BLACK_FADE_IN.
                    if (!IsLastText())
                    {
                        currentFrameTextIndex++;
                        SetCurrentFrameText(currentFrameTextIndex);
                    }
                    else
                    {
                        if (isGeneralCutscene)
                        {
                            cutsceneFadeTweenAlpha.PlayReverse();
                        }
                        else
                        {
                            wallTweenPosition.PlayReverse();
                        }

                        SetCutsceneState(CutsceneState.BLACK_FADE_IN);
                    }
                }
            }
            else if (cutsceneState == CutsceneState.BLACK_FADE_IN)
            {
                if (((isGeneralCutscene && !cutsceneFadeTweenAlpha.isActiveAndEnabled) || (!isGeneralCutscene && !wallTweenPosition.isActiveAndEnabled)))
                {

                    // If more frames remain, the next one is loaded; after the last frame the
                    // cutscene ends.
                    if (!IsLastFrame())
                    {
                        currentFrameIndex++;
                        SetCurrentFrame(currentFrameIndex);
                    }
                    else
                    {
                        OnCutsceneFinished();

                        AnalyticsManager.Instance.TrackInitialCodeFlow(13, "13) Cutscene is over!");
                    }
                }
            }

            // Hold for some seconds to pass cutscene
            if (Input.touchCount == 5)
            {
                // The first frame with exactly five touches stores the start time, and a later
                // frame past SKIP_ALL_TIME ends the cutscene. Any other touch count resets the
                // hold. Example: five touches from 10.0 s unscaled end the cutscene on the first
                // frame after 11.0 s.
                if (onSkipAllDelay)
                {
                    if (Time.unscaledTime > skipAllStartTime + SKIP_ALL_TIME)
                    {
                        OnCutsceneFinished();

                        onSkipAllDelay = false;
                    }
                }
                else
                {
                    skipAllStartTime    = Time.unscaledTime;
                    onSkipAllDelay      = true;
                }
            }
            else
            {
                onSkipAllDelay = false;
            }


            // Progress is compared with the previous frame's value. Progress of 0.9 on two frames
            // in a row while loading gives GAME_READY; 0.5 followed by 0.6 keeps LOADING and
            // stores 0.6.
            if(isLoadCutscene && updateGameStatusDuringLoad)
            {
                float newProgress = LoadingSceneManager.Instance.GetLoadingProgress();

                //Si hasta ahora estaba cargando y se detiene la carga significa que la carga llego al 100%
                //A load holds at 0.9 until its scene may activate, so only a stop there means the load is done.
                if (LoadingSceneManager.Instance.IsLoading() && lastProgress == newProgress && newProgress >= 0.9f)
                {
                    SetGameStatus(GameStatusLabels.GAME_READY);
                    updateGameStatusDuringLoad = false;
                }
                //Cargando y actualiza la carga
                else if (LoadingSceneManager.Instance.IsLoading())
                {
                    SetGameStatus(GameStatusLabels.LOADING);
                    lastProgress = newProgress;
                }
                else
                {
                    // When nothing is loading, the status is hidden and the skip collider is
                    // disabled.
                    SetGameStatus(GameStatusLabels.NONE);
                }
            }
        }

        /// <summary>
        /// Ends the cutscene at once, from any state.
        /// </summary>
        public void SkipCutscene()
        {
            OnCutsceneFinished();
            AnalyticsManager.Instance.TrackInitialCodeFlow(13, "13_1) Cutscene Skipped");
        }

        void RegisterCutscene(Cutscene registerCutscene)
        {
            // The first cutscene registered for an id wins; later duplicates are only logged.
            if(!cutsceneDictionary.ContainsKey(registerCutscene.id))
                cutsceneDictionary.Add(registerCutscene.id, registerCutscene);
            else
                Debug.Log("[UICutsceneWindow] Has two cutscenes with same id.");
        }

        public void OnTextSkiped()
        {
            // A skip is accepted only when the current text is more than half visible.
            if (currentText.alpha > 0.5f)
            {
                GoToNextText();
            }
        }

        /// <summary>
        /// Shows text i of the current frame starting from alpha 0, sets its reading time and fades
        /// it in; the state becomes TEXT_FADE_IN.
        /// </summary>
        void SetCurrentFrameText(int i)
        {
            currentText.text    = currentFrame.texts[i];
            currentText.alpha   = 0f;

            currentTime         = CalculateTextTime(currentText.text);

            textTweenAlpha.enabled = true;
            textTweenAlpha.PlayForward();

            SetCutsceneState(CutsceneState.TEXT_FADE_IN);
        }

        void GoToNextText()
        {
            textTweenAlpha.PlayReverse();
            SetCutsceneState(CutsceneState.TEXT_FADE_OUT);
        }

        /// <summary>
        /// Setting DONE first stops Update from acting on any fade state. The callback runs before
        /// the four layout textures are released, and Resources.UnloadUnusedAssets then frees any
        /// other assets that are no longer referenced.
        /// </summary>
        void OnCutsceneFinished()
        {
            SetCutsceneState(CutsceneState.DONE);

            currentAudio.Stop();

            containerAsanoCutscene.SetActive(false);
            containerGeneralCutscene.SetActive(false);

            if (OnCutsceneEnd != null)
                OnCutsceneEnd();

            if (currentGeneralImage.mainTexture != null)
            {
                Resources.UnloadAsset(currentGeneralImage.mainTexture);
                currentGeneralImage.mainTexture = null;
            }

            if (currentAsanoImage.mainTexture != null)
            {
                Resources.UnloadAsset(currentAsanoImage.mainTexture);
                currentAsanoImage.mainTexture = null;
            }

            if (backgroundImage.mainTexture != null)
            {
                Resources.UnloadAsset(backgroundImage.mainTexture);
                backgroundImage.mainTexture = null;
            }

            if (wallTexture.mainTexture != null)
            {
                Resources.UnloadAsset(wallTexture.mainTexture);
                wallTexture.mainTexture = null;
            }

            Resources.UnloadUnusedAssets();
        }

        void StartParallax(float duration, Frame frame)
        {
            // Both ends are reset to the captured base, so only one axis moves: Y when parallaxY
            // is set, X otherwise, from the frame's startPosition to its endPosition.
            if (frame.parallaxY)
            {
                parallaxTweenPositon.from   = parallaxStartPosition;
                parallaxTweenPositon.to     = parallaxStartPosition;


                parallaxTweenPositon.ResetToBeginning();

                parallaxTweenPositon.from.y   = frame.startPosition;
                parallaxTweenPositon.to.y     = frame.endPosition;

                parallaxTweenPositon.duration = duration;

                parallaxTweenPositon.PlayForward();
            }
            else
            {
                parallaxTweenPositon.from   = parallaxStartPosition;
                parallaxTweenPositon.to     = parallaxStartPosition;

                parallaxTweenPositon.ResetToBeginning();

                parallaxTweenPositon.from.x   = frame.startPosition;
                parallaxTweenPositon.to.x     = frame.endPosition;

                parallaxTweenPositon.duration = duration;

                parallaxTweenPositon.PlayForward();
            }


        }

        /// <summary>
        /// Adds every text's reading time, a fade in and a fade out per text, and the frame's two
        /// black fades. Example: texts of 40 and 10 characters give 2.8 + 1 = 3.8 s, plus (2 × 1 ×
        /// 2) + 2 = 6 s, for 9.8 s in total.
        /// </summary>
        float CalculateParallaxDuration(Frame frame)
        {
            float result;

            float durationAccum = 0;
            for (int i = 0; i < frame.texts.Length; i++)
            {
                durationAccum += CalculateTextTime(frame.texts[i]);
            }

            float fadeTime = (frame.texts.Length * FADE_TIME * 2) + FADE_TIME * 2;


            result = durationAccum + fadeTime;

            return result;
        }

        float CalculateTextTime(string text) 
        {
            // Example: 40 characters × 0.07 = 2.8 s; 10 characters give 0.7 s, which is raised to
            // the 1 s minimum.
            float time = text.ToCharArray().Length * TIME_PER_CHARS;

            if(time < MIN_TIME_TEXT)
            {
                time = MIN_TIME_TEXT;
            }

            return time;
        }

        bool IsLastText()
        {
            return (currentFrameTextIndex == currentFrame.texts.Length - 1) ? true : false;
        }
        bool IsLastFrame()
        {
            return (currentFrameIndex == currentCutscene.frames.Length - 1) ? true : false;
        }

        [Serializable]
        struct Cutscene
        {
            /// <summary>
            /// The key under which Awake registers this cutscene for StartCutscene.
            /// </summary>
            public CutsceneManager.CutsceneEnum     id;
            public bool                             isNightmareCutscene;
            /// <summary>
            /// Loaded from Resources under Music; an empty name plays no music.
            /// </summary>
            public string                           audioFilename;
            /// <summary>
            /// Loaded from Resources under HUD/Cutscenes; an empty name leaves the background
            /// unchanged.
            /// </summary>
            public string                           backgroundFilename;
            [Header("Frames: ")]
            public Frame[]                          frames;
        }

		/// <summary>
		/// Each frame runs BLACK_FADE_OUT, then TEXT_FADE_IN and TEXT_FADE_OUT once per text, then
		/// BLACK_FADE_IN. NONE is the state before any start and DONE the state after the end, and
		/// Update acts on neither.
		/// </summary>
		private enum CutsceneState
		{
			NONE,
			BLACK_FADE_IN,
			TEXT_FADE_IN,
			TEXT_FADE_OUT,
			BLACK_FADE_OUT,
			DONE
		}

		[Serializable]
		struct Frame
		{
			/// <summary>
			/// Loaded from Resources under HUD/Cutscenes when the frame starts.
			/// </summary>
			public string   imageFilename;

            [Header("Parallax: ")]
			public float    startPosition;
			/// <summary>
			/// Values on the axis chosen by parallaxY, used as the parallax tween's from and to;
			/// only the general layout uses them.
			/// </summary>
			public float    endPosition;
            public bool     parallaxY;

            [Header("Texts: ")]
			[Multiline(5)]
			public string[] texts;
		}

        public enum GameStatusLabels
        {
            NONE,
            LOADING,
            GAME_READY
        }

    }
}
