/*
 * Runs the game's on-screen HUD as a scene singleton. Awake opens the HUD window through UIManager
 * and wires its button callbacks to handlers here, which pass clicks on to the player, player
 * sheet, offer, timed-reward and debug code or to the public Action fields. Start subscribes to
 * level-up and backpack events and pushes the first money, charm, mission-star, ready-item and
 * Ki-power state into the window. Self-restarting coroutines batch frequent changes: health gains
 * become one floating number per second, money gains within a second become one pop-up, and a
 * one-second poll shows or hides the resources panel. Each vendor button gets the AND of a show
 * gate and the caller's last request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KiPowers;
using UnityEngine;
using Ui;

public class HudManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only while it still points to this object.
    /// Later copies only log a warning and never open the HUD window.
    /// </summary>
    private static HudManager instance = null;

    /// <summary>
    /// Colour of the "+N" floating text that UpdateKiChanged shows for batched health gains.
    /// </summary>
    [SerializeField] private Color healthAddedFloatingColor;

    /// <summary>
    /// Passed unchanged to UIHudWindow.FloatingText. DamegeText is the default in both
    /// CreateFloatingText overloads.
    /// </summary>
    public enum FloatingTextType
    {
        NONE,
        DamegeText,
        Parry,
        Block
    }

    /// <summary>
    /// Passed unchanged to UIHudWindow.CombatSprite by CreateCombateSprite.
    /// </summary>
    public enum CombatSpriteType
    {
        NONE,
        Critical,
        StealthKill
    }

    /// <summary>
    /// One dialogue line handed to the extended or simple dialogue setup. side holds one of the two
    /// byte constants below.
    /// </summary>
    public struct DialogLineStruct
    {
        public CharacterComponent owner;
        public string text;
        public float time;
        public byte side;

        public const byte RIGHT_SIDE = 0;
        public const byte LEFT_SIDE = 1;
    }

    /// <summary>
    /// Gates read by UpdateKiPowers and RefreshCombatHud. Their setters do not refresh the HUD, so
    /// a change shows only after the next refresh call.
    /// </summary>
    private bool canShowReadyItems = true;
    private bool canShowReadyKipower = true;

    [Header("Can Show Combat HUD")]
    [SerializeField] private bool canShowExitCombatButton;
    /// <summary>
    /// Read together with tutorial flags and player state in RefreshCombatHud, or in the
    /// resources-panel checks for canShowResourcesUi.
    /// </summary>
    private bool canShowChangeWeaponButton = true;
    private bool canShowResourcesUi = true;
    private bool canShowVendorsButtons = true;
    private bool canShowSmithButton = true;
    private bool canShowMerchantButton = true;
    private bool canShowCookButton = true;
    private bool canShowPriestButton = true;
    private bool canShowWorldMapButton = true;
    private bool canShowIAPVendorButton = true;

    private Ui.UIHudWindow uiHudWindow;
    private Ui.UIDebugWindow uiDebugWindow;

    private EquipmentManager equipment;
    private GameObject levelUpFX;
    private Coroutine levelUpCoroutine;
    private PlayerComponent playerComponent;
    private CharacterComponent bossComponent;
    private bool onDuelMode;
    private Coroutine kiUpdateCoroutine;
    /// <summary>
    /// Health gained since the last UpdateKiChanged tick. It is reset every tick, whether or not
    /// text was shown.
    /// </summary>
    private float totalPlayerKiAdded = 0;
    /// <summary>
    /// Money gained since the last money pop-up. It keeps growing while each new gain restarts the
    /// one-second UpdateMoneyDelay timer.
    /// </summary>
    private int totalMoneyEarned = 0;
    private Coroutine moneyUpdateCoroutine;
    /// <summary>
    /// Handle of the running ResourcesDelay. It is stopped before a new one starts, so the
    /// two-second window counts from the latest money or charm change.
    /// </summary>
    private Coroutine resourcesDelayCoroutine;
    /// <summary>
    /// Charm item whose OnUse event is hooked to UpdatePlayerCharm. It is cleared once the item no
    /// longer belongs to the player.
    /// </summary>
    private Item charmItem;
    /// <summary>
    /// Charm count at the last update. The difference from it gives the "earned" amount shown on
    /// the next pick-up.
    /// </summary>
    private int lastUpdateCharmQuantity = 0;
    /// <summary>
    /// Kept in step with every SetActiveResourcesUi call here, so the polls and delayed shows do
    /// not show or hide the panel twice.
    /// </summary>
    private bool isShowingResourcesUi = false;
    private bool canShowBlockIcon = false;

    /// <summary>
    /// Last state each caller asked for through the Set...ButtonActive methods. It is stored apart
    /// from the show gates, so either side can change without losing the other.
    /// </summary>
    private bool isVendorsButtonsActivated = false;
    private bool isSmithButtonActivated = false;
    private bool isMerchantButtonActivated = false;
    private bool isCookButtonActivated = false;
    private bool isPriestButtonActivated = false;
    private bool isWorldMapButtonActivated = false;
    private bool isIAPVendorButtonActivated = false;

    /// <summary>
    /// True for two seconds after a money or charm change. While it is set, the poll uses the
    /// looser walking condition, so the panel can appear even while the player moves.
    /// </summary>
    private bool isOnResorcesUpdateDelay = false;
    /// <summary>
    /// Tutorial flags: the right one hides the exit-combat and change-weapon buttons, and the left
    /// one hides the ready items, in RefreshCombatHud.
    /// </summary>
    private bool onSideTutorialRight = false;
    private bool onSideTutorialLeft = false;

    /// <summary>
    /// Invoked by the matching vendor click handlers below. When an action is null, its click does
    /// nothing.
    /// </summary>
    public Action OnSmithButtonClick;
    public Action OnMerchantButtonClick;
    public Action OnCookButtonClick;
    public Action OnPriestButtonClick;
    public Action OnWorldMapButtonClick;
    public Action OnIAPVendorButtonClick;

    public Action OnPauseButtonClick;

    /// <summary>
    /// Seconds that the level-up notice and effect stay up after the latest level-up.
    /// </summary>
    private const float LEVELUP_DESTROY_TIME = 1.5f;
    /// <summary>
    /// Length of each health-gain batch in UpdateKiChanged.
    /// </summary>
    private const float TIME_PER_KI_CHANGE_UPDATES = 1.0f;
    /// <summary>
    /// Smallest batched health gain that is shown. For example, a total of 0.6 in one tick is
    /// dropped and not carried into the next tick.
    /// </summary>
    private const float MIN_LIFE_TO_SHOW_FLOATINGTEXT = 1.0f;

    /// <summary>
    /// Item id whose packing, use or equipment lookup drives the charm counter.
    /// </summary>
    private const string CHARM_ID = "C_Charm_Ressurect";

    /// <summary>
    /// inputCanvas is hidden while the player sheet or pause is open. leftJoystick and
    /// virtualButtons are switched by SetVirtualStickStatus.
    /// </summary>
    [Header("Virtual Stick References")]
    [SerializeField] private GameObject inputCanvas;
    [SerializeField] private GameObject leftJoystick;
    [SerializeField] private GameObject rightJoystick;
    [SerializeField] private GameObject virtualButtons;

    public static HudManager Instance
    {
        get { return instance; }
    }

    public bool CanShowExitCombatButton
    {
        get { return canShowExitCombatButton; }
        set { canShowExitCombatButton = value; }
    }

    public bool CanShowReadyKipower
    {
        get { return canShowReadyKipower; }
        set { canShowReadyKipower = value; }
    }

    public bool CanShowReadyItems
    {
        get { return canShowReadyItems; }
        set { canShowReadyItems = value; }
    }

    public bool CanShowChangeWeaponButton
    {
        get { return canShowChangeWeaponButton; }
        set { canShowChangeWeaponButton = value; }
    }

    public bool CanShowResourcesUiPropertie
    {
        get { return canShowResourcesUi; }
        set { canShowResourcesUi = value; }
    }

    /// <summary>
    /// Each vendor gate setter re-sends the last requested state, so the new gate applies at once.
    /// For example, after SetSmithButtonActive(true), setting CanShowSmithButton to false hides the
    /// button, and setting it back to true shows it again without a new request.
    /// </summary>
    public bool CanShowVendorsButtons
    {
        get { return canShowVendorsButtons; }
        set
        {
            canShowVendorsButtons = value;
            SetVendorsButtonsActive(isVendorsButtonsActivated);
        }
    }

    public bool CanShowSmithButton
    {
        get { return canShowSmithButton; }
        set
        {
            canShowSmithButton = value;
            SetSmithButtonActive(isSmithButtonActivated);
        }
    }

    public bool CanShowMerchantButton
    {
        get { return canShowMerchantButton; }
        set
        {
            canShowMerchantButton = value;
            SetMerchantButtonActive(isMerchantButtonActivated);
        }
    }

    public bool CanShowCookButton
    {
        get { return canShowCookButton; }
        set
        {
            canShowCookButton = value;
            SetCookButtonActive(isCookButtonActivated);
        }
    }

    public bool CanShowPriestButton
    {
        get { return canShowPriestButton; }
        set
        {
            canShowPriestButton = value;
            SetPriestButtonActive(isPriestButtonActivated);
        }
    }

    public bool CanShowWorldMapButton
    {
        get { return canShowWorldMapButton; }
        set
        {
            canShowWorldMapButton = value;
            SetWorldMapButtonActive(isWorldMapButtonActivated);
        }
    }

    public bool CanShowIAPVendorButton
    {
        get { return canShowIAPVendorButton; }
        set
        {
            canShowIAPVendorButton = value;
            SetIAPVendorButtonActive(isIAPVendorButtonActivated);
        }
    }

    public bool OnSideTutorialRight
    {
        get { return onSideTutorialRight; }
        set { onSideTutorialRight = value; }
    }

    public bool OnSideTutorialLeft
    {
        get { return onSideTutorialLeft; }
        set { onSideTutorialLeft = value; }
    }

    public bool CanShowBlockIcon
    {
        get { return canShowBlockIcon; }
        set { canShowBlockIcon = value; }
    }

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            // The window is opened in Awake, before any Start runs, so uiHudWindow exists when
            // Start here or elsewhere calls into it. ShowHudWindow also reads
            // PlayerComponent.Instance, which must already be set.
            ShowHudWindow();
        } else
        {
            Debug.LogWarning("[HudManager] HudManager has multiple instances and it should have only one.", this);
        }
    }

    void Start()
    {
        // Start needs PlayerController, PlayerSheetManager and the player's Backpack in place. The
        // equipment cached here is what later ready-item updates read.
        playerComponent = PlayerController.Instance.getPlayerComponent();
        playerComponent.OnPlayerLevelUp += OnLevelUp;
        equipment = PlayerSheetManager.Instance.PlayerEquipment;
        uiHudWindow.UpdateMoney(PlayerController.Instance.getPlayerComponent().GetMon());
        playerComponent.Backpack.OnItemPacked += OnPlayerPackItem;
        // Called with no item, so it looks the charm up in the equipment and sets the counter
        // without an "earned" pop-up.
        UpdatePlayerCharm();
        // Starts the resources-panel poll, which restarts itself for the life of this object.
        StartCoroutine(CheckCanShowResourcesUi());
        PopulateMissionChallengeData();
        UpdateReadItems();
        UpdateKiPowers();

        // Instance is this object here whenever it is the singleton, so this refreshes its own
        // combat buttons.
        Instance.RefreshCombatHud();
    }

    /// <summary>
    /// The label names the other input mode. While the sticks are on, it reads "Enable Touch
    /// Input". Any exception from setting the label is swallowed, so the joysticks are still
    /// switched.
    /// </summary>
    public void SetVirtualStickStatus(bool status) {
        if(status) {
            leftJoystick.SetActive(true);
            virtualButtons.SetActive(true);
            try {
                uiHudWindow.currentVirtualStickStatusLabel.text = "Enable Touch Input";
            } catch(System.Exception) {
            }
        } else {
            leftJoystick.SetActive(false);
            virtualButtons.SetActive(false);
            try {
                uiHudWindow.currentVirtualStickStatusLabel.text = "Enable Virtual Stick";
            } catch(System.Exception) {
            }
        }
    }

    /// <summary>
    /// Each star counts as reached if the current map point has already recorded it or the current
    /// statistics reach it now. A state with no statistics hides the challenge info instead.
    /// </summary>
    public void PopulateMissionChallengeData()
    {
        if(StatisticsManager.Instance.HasGameStateStatistics(GameState.state))
        {
            bool firstStarReached = WorldMapManager.Instance.MapPoints[GameState.state].FirstStarReached || StatisticsManager.Instance.FirstStarReached();
            bool secondStarReached = WorldMapManager.Instance.MapPoints[GameState.state].SecondStarReached || StatisticsManager.Instance.SecondStarReached();
            bool thirdStarReached = WorldMapManager.Instance.MapPoints[GameState.state].ThirdStarReached || StatisticsManager.Instance.ThirdStarReached();
            uiHudWindow.UpdatedReachedStars(firstStarReached, secondStarReached, thirdStarReached);
        }
        else
        {
            uiHudWindow.DeactivateMissionChallengesInfo();
        }
    }

    void OnDestroy()
    {
        if(instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// The window callbacks are assigned rather than added, so they replace any handlers the window
    /// already held. The player events below are subscribed with += and the health loop is started
    /// here.
    /// </summary>
    public void ShowHudWindow()
    {
        uiHudWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIHudWindow) as UIHudWindow;
        uiHudWindow.OnOutsideButtonPlayerBustClick = PlayerBustClickAction;
        uiHudWindow.OnOutsideButtonPauseClick = PauseClickAction;
        uiHudWindow.OnOutsideButtonHackClick = HackClickAction;
        uiHudWindow.OnOutsideParryIconClick = ParryIconClicked;
        uiHudWindow.OnOutsideReadyItemReadyItemOptionConfirmed = OnReadyItemClick;
        uiHudWindow.OnOutsideChangeWeaponButtonClick = OnChangeWeaponButtonClick;
        uiHudWindow.OnExitCombatButtonClick = OnExitCombatButtonClick;
        uiHudWindow.OnOutsideKipowerOptionConfirmed = OnKipowerClick;

        uiHudWindow.OnReadyItemCooldownEnd = OnReadyItemCooldownEnd;

        uiHudWindow.OnOutsideSmithButtonClick = OnOutsideSmithButtonClick;
        uiHudWindow.OnOutsideMerchantButtonClick = OnOutsideMerchantButtonClick;
        uiHudWindow.OnOutsideCookButtonClick = OnOutsideCookButtonClick;
        uiHudWindow.OnOutsidePriestButtonClick = OnOutsidePriestButtonClick;
        uiHudWindow.OnOutsideWorldMapButtonClick = OnOutsideWorldMapButtonClick;
        uiHudWindow.OnOutsideIAPVendorButtonClick = OnOutsideIAPVendorButtonClick;
        uiHudWindow.OnOutsideTimedRwardButtonClick = OnOutsideTimedRwardButtonClick;

        uiHudWindow.OnReadyItemClick0 = OnOutsideReadyItemClick0;
        uiHudWindow.OnReadyItemClick1 = OnOutsideReadyItemClick1;
        uiHudWindow.OnReadyItemClick2 = OnOutsideReadyItemClick2;
        uiHudWindow.OnReadyItemClick3 = OnOutsideReadyItemClick3;

        PlayerComponent.Instance.OnPlayerMonChange += OnPlayerMoneyChange;
        PlayerComponent.Instance.OnHealthAdded += OnPlayerKiAdded;
        kiUpdateCoroutine = StartCoroutine(UpdateKiChanged());
        PlayerController.Instance.OnSheatheWeapon += OnPlayerSheatheWeapon;
        PlayerComponent.Instance.OnCombatModeChange += OnPlayerCombatModeChange;

        uiHudWindow.OnOutsideOfferPopupButtonClick = OnOfferPopupButtonClick;

        // The timed-reward button shows only when the current game state has no basis statistics
        // yet and is not Ako_Dojo.
        SetTimedRewardButtonActive(!StatisticsManager.Instance.BasisStatistics.ContainsKey(GameState.state) && GameState.state != GameState.STATE.Ako_Dojo);
    }

    /// <summary>
    /// Entering combat hides the player-sheet button. OnPlayerSheatheWeapon is the handler here
    /// that shows it again.
    /// </summary>
    void OnPlayerCombatModeChange(bool combatOn)
    {
        RefreshCombatHud();
        if(combatOn)
        {
            SetActivePlayerSheetButton(false);
        }
    }

    void OnOfferPopupButtonClick()
    {
        OfferManager.Instance.ShowOfferWindow();
    }

    void OnPlayerSheatheWeapon()
    {
        SetActivePlayerSheetButton(true);
    }

    /// <summary>
    /// For example, gains of 0.4, 0.5 and 0.7 within one second add up to 1.6, which shows "+1".
    /// After each tick the loop starts a fresh copy of itself and stores it in kiUpdateCoroutine.
    /// </summary>
    IEnumerator UpdateKiChanged()
    {
        yield return new WaitForSeconds(TIME_PER_KI_CHANGE_UPDATES);

        if(totalPlayerKiAdded >= MIN_LIFE_TO_SHOW_FLOATINGTEXT)
        {
            CreateFloatingText(PlayerController.Instance.gameObject, "+" + Mathf.FloorToInt(totalPlayerKiAdded), healthAddedFloatingColor, FloatingTextType.DamegeText, 0, false);
        }

        totalPlayerKiAdded = 0;

        if(kiUpdateCoroutine != null)
        {
            StopCoroutine(kiUpdateCoroutine);
        }
        kiUpdateCoroutine = StartCoroutine(UpdateKiChanged());
    }

    /// <summary>
    /// Only positive amounts are summed. Zero or negative health changes never reach the floating
    /// text.
    /// </summary>
    void OnPlayerKiAdded(float amount)
    {
        if(amount > 0)
        {
            totalPlayerKiAdded += amount;
        }
    }

    /// <summary>
    /// Closes the window and removes the handlers listed here, including the player money and
    /// backpack subscriptions.
    /// </summary>
    public void CloseHudWindow()
    {
        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIHudWindow);
        uiHudWindow.OnOutsideButtonPlayerBustClick -= PlayerBustClickAction;
        uiHudWindow.OnOutsideButtonPauseClick -= PauseClickAction;
        uiHudWindow.OnOutsideButtonHackClick -= HackClickAction;
        uiHudWindow.OnOutsideParryIconClick -= ParryIconClicked;
        uiHudWindow.OnOutsideReadyItemReadyItemOptionConfirmed -= OnReadyItemClick;
        uiHudWindow.OnOutsideKipowerOptionConfirmed -= OnKipowerClick;

        PlayerController.Instance.getPlayerComponent().OnPlayerMonChange -= OnPlayerMoneyChange;

        playerComponent.Backpack.OnItemPacked -= OnPlayerPackItem;

    }

    /// <summary>
    /// The cinematic bars and HUD switch together: showing the bars calls HoverHud, and closing
    /// them calls ShowHud.
    /// </summary>
    public void ShowCinematicBars()
    {
        uiHudWindow.ShowCinematicBars();
        uiHudWindow.HoverHud();
    }

    public void CloseCinematicBars()
    {
        uiHudWindow.CloseCinematicBars();
        uiHudWindow.ShowHud();
    }

    /// <summary>
    /// Opening the sheet hides the input canvas, so touch controls stay off while the sheet is
    /// open; closing it shows them again.
    /// </summary>
    void PlayerBustClickAction()
    {
        // The button toggles the sheet. Closing always brings back the touch controls, while
        // opening also requires that the player is not idle in combat, not in a combat animation
        // and not wielding the current melee weapon.
        if (PlayerSheetManager.Instance.IsPlayerSheetOpen())
        {
            PlayerSheetManager.Instance.ClosePlayerSheet();
			inputCanvas.gameObject.SetActive(true);
        }
        else
        {
            // Do not open player sheet when is cancelling combat
            if(!PlayerController.Instance.isIdleCombat() && !PlayerController.Instance.IsInCombatAnimation() && !PlayerComponent.Instance.IsCurrentMeleeWeaponWielded())
            {
                PlayerSheetManager.Instance.ShowPlayerSheet();
				inputCanvas.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The input canvas is hidden only when a pause handler exists. It comes back through
    /// SetActiveInputCanvas or when the player sheet closes.
    /// </summary>
    void PauseClickAction()
    {
        if(OnPauseButtonClick != null)
        {
            OnPauseButtonClick();
			inputCanvas.gameObject.SetActive(false);
        }
    }

    public void SetActiveInputCanvas(bool active)
    {
        inputCanvas.SetActive(active);
    }

    /// <summary>
    /// The window reference is kept, so a second click closes the same debug window. A closed or
    /// missing window is opened again.
    /// </summary>
    void HackClickAction()
    {

        if (uiDebugWindow != null && uiDebugWindow.isOpen)
        {
            UIManager.Instance.CloseWindow(UIEnumIdentifier.UIDebugWindow);
        }
        else
        {
            uiDebugWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIDebugWindow) as UIDebugWindow;
        }
    }

    /// <summary>
    /// Outside the delay window, a still player gets the panel only after ShowResourcesUiStoped
    /// waits two more seconds. During the delay, the walking check shows it at once. Either way,
    /// the panel hides as soon as its condition fails. For example, a player who stops just before
    /// a poll sees the panel about two seconds later.
    /// </summary>
    IEnumerator CheckCanShowResourcesUi()
    {
        yield return new WaitForSeconds(1);
        if (!isOnResorcesUpdateDelay)
        {
            if (CanShowResourcesUiStoped())
            {
                if (!isShowingResourcesUi)
                {
                    StartCoroutine(ShowResourcesUiStoped());
                }
            }
            else
            {
                if (isShowingResourcesUi)
                {
                    uiHudWindow.SetActiveResourcesUi(false);
                    isShowingResourcesUi = false;
                }
            }
        }
        else
        {
            if (CanShowResourcesUiWalking())
            {
                if (!isShowingResourcesUi)
                {
                    ShowResourcesUiWalking();
                }
            }
            else
            {
                if (isShowingResourcesUi)
                {
                    uiHudWindow.SetActiveResourcesUi(false);
                    isShowingResourcesUi = false;
                }
            }
        }
        StartCoroutine(CheckCanShowResourcesUi());
    }

    /// <summary>
    /// Clears the delay two seconds after the latest change, unless a newer change stops this run
    /// first.
    /// </summary>
    IEnumerator ResourcesDelay()
    {
        yield return new WaitForSeconds(2f);
        isOnResorcesUpdateDelay = false;
    }

    /// <summary>
    /// Checks again after the wait, so a player who moved meanwhile gets no panel. Polls during the
    /// wait can start several copies of this, and the isShowingResourcesUi check lets only the
    /// first one show it.
    /// </summary>
    IEnumerator ShowResourcesUiStoped()
    {
        yield return new WaitForSeconds(2f);
        if (CanShowResourcesUiStoped() && !isShowingResourcesUi)
        {
            uiHudWindow.SetActiveResourcesUi(true);
            isShowingResourcesUi = true;
            PopulateMissionChallengeData();
        }
    }

    /// <summary>
    /// Shows the panel at once if the walking condition holds, and refreshes the mission stars
    /// along with it.
    /// </summary>
    void ShowResourcesUiWalking()
    {
        if (CanShowResourcesUiWalking() && !isShowingResourcesUi)
        {
            uiHudWindow.SetActiveResourcesUi(true);
            isShowingResourcesUi = true;
            PopulateMissionChallengeData();
        }
    }

    /// <summary>
    /// Gains are summed and the timer restarts, so +5 and then +10 within a second show a single
    /// "+15". A spend or zero change updates the total at once, with no pop-up and no delay window.
    /// </summary>
    public void OnPlayerMoneyChange(int quantity)
    {
        if (quantity > 0)
        {
            totalMoneyEarned += quantity;
            if (moneyUpdateCoroutine != null)
            {
                StopCoroutine(moneyUpdateCoroutine);
            }
            moneyUpdateCoroutine = StartCoroutine(UpdateMoneyDelay());
        }
        else
        {
            UpdatePlayerMoney();
        }
    }

    /// <summary>
    /// After a quiet second, it opens the delay window and, if the panel is hidden, shows it and
    /// waits half a second before updating. A gain during that half second stops this run before
    /// the sum is cleared, so the next run shows all of it.
    /// </summary>
    IEnumerator UpdateMoneyDelay()
    {
        yield return new WaitForSeconds(1f);
        isOnResorcesUpdateDelay = true;

        if (resourcesDelayCoroutine != null)
        {
            StopCoroutine(resourcesDelayCoroutine);
        }
        resourcesDelayCoroutine = StartCoroutine(ResourcesDelay());

        if (!isShowingResourcesUi)
        {
            ShowResourcesUiWalking();
            yield return new WaitForSeconds(0.5f);
        }

        UpdatePlayerMoney();

        if (totalMoneyEarned > 0)
        {
            uiHudWindow.ShowMoneyEarned(totalMoneyEarned);
        }

        totalMoneyEarned = 0;
    }
    
    public void UpdatePlayerMoney()
    {
        uiHudWindow.UpdateMoney(PlayerController.Instance.getPlayerComponent().GetMon());
    }

    /// <summary>
    /// Only packing the charm item refreshes the counter. Other items are ignored.
    /// </summary>
    private void OnPlayerPackItem(Item item)
    {
        if (item.ItemData.Id == CHARM_ID)
        {
            StartCoroutine(UpdatePlayerCharm(item));
        }
    }

    public void UpdatePlayerCharm()
    {
        StartCoroutine(UpdatePlayerCharm(null));
    }

    /// <summary>
    /// The handler is removed first, so the one added at the end is never doubled. With a kept
    /// charm, the panel opens and any increase pops up. For example, a count going from 2 to 5
    /// shows "earned 3", while using one (5 to 4) only updates the counter.
    /// </summary>
    public IEnumerator UpdatePlayerCharm(Item item)
    {
        if (charmItem != null)
        {
            charmItem.OnUse -= UpdatePlayerCharm;

            if (charmItem.OwnerCharacterComponent == null || !charmItem.OwnerCharacterComponent.IsPlayer)
                charmItem = null;
        }

        if (item != null)
        {
            charmItem = item;
        }

        if (charmItem != null)
        {
            isOnResorcesUpdateDelay = true;

            if (resourcesDelayCoroutine != null)
            {
                StopCoroutine(resourcesDelayCoroutine);
            }
            resourcesDelayCoroutine = StartCoroutine(ResourcesDelay());

            if (!isShowingResourcesUi)
            {
                ShowResourcesUiWalking();
                yield return new WaitForSeconds(0.5f);
            }
            // A negative difference, for example after a use, shows nothing. The stored count
            // still moves to the new quantity.
            int charmDiference = charmItem.ItemData.Quantity - lastUpdateCharmQuantity;
            if (charmDiference > 0)
            {
                uiHudWindow.ShowCharmEarned(charmDiference);
            }
            lastUpdateCharmQuantity = charmItem.ItemData.Quantity;
            uiHudWindow.UpdateCharm(charmItem.ItemData.Quantity);

            charmItem.OnUse += UpdatePlayerCharm;
        }
        else
        {
            // The equipment lookup sets the baseline and hooks OnUse without opening the panel or
            // showing an earned amount.
            if (PlayerController.Instance.getPlayerComponent().Equipment.TryGetItemById(CHARM_ID, out charmItem))
            {
                lastUpdateCharmQuantity = charmItem.ItemData.Quantity;
                uiHudWindow.UpdateCharm(charmItem.ItemData.Quantity);
                charmItem.OnUse += UpdatePlayerCharm;
            } else
            {
                // With no charm held, the baseline is zero, so the first charm packed later shows
                // its full quantity as earned.
                lastUpdateCharmQuantity = 0;
                uiHudWindow.UpdateCharm(0);
            }
        }
    }

    public void EnableHudButtons()
    {
        uiHudWindow.SetupPlayerSheetClosedMode();
    }

    public void DisableHudButtons()
    {
        uiHudWindow.SetupPlayerSheetOpenMode();
    }

    public void ShowHudFps()
    {
        uiHudWindow.ShowFps();
    }

    public void SetActivePlayerSheetButton(bool active)
    {
        uiHudWindow.SetActivePlayerSheetButton(active);
    }

    public void SetActiveOfferPopupButton(bool active)
    {
        uiHudWindow.SetActiveOfferPopupButton(active);
    }

    public void SetActivePauseButton(bool active)
    {
        uiHudWindow.SetActivePauseButton(active);
    }

    public void SetActiveOfferWindow(bool active)
    {
        uiHudWindow.SetActiveOfferWindow(active);
    }

    /// <summary>
    /// The stopped condition needs resources allowed, no auto-move, a stopped and idle player, no
    /// combat animation, and a gameplay state that is neither cinematic nor player interaction.
    /// </summary>
    public bool CanShowResourcesUiStoped()
    {
        return canShowResourcesUi && !PlayerController.Instance.IsInAutoMove() && PlayerController.Instance.IsStopped() && PlayerController.Instance.isIdle() && !PlayerController.Instance.IsInCombatAnimation() && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC && GameManager.GetGameplayState() != GameManager.GameplayState.PLAYER_ON_INTERACTION;
    }

    /// <summary>
    /// The walking condition drops the movement and idle checks but keeps the combat-animation and
    /// gameplay-state checks.
    /// </summary>
    public bool CanShowResourcesUiWalking()
    {
        return canShowResourcesUi && !PlayerController.Instance.IsInCombatAnimation() && GameManager.GetGameplayState() != GameManager.GameplayState.CINEMATIC && GameManager.GetGameplayState() != GameManager.GameplayState.PLAYER_ON_INTERACTION;
    }

    /// <summary>
    /// This overload uses white and otherwise passes everything on to the coloured overload.
    /// </summary>
    public void CreateFloatingText(GameObject target, string argText, FloatingTextType argType = FloatingTextType.DamegeText, float viewportOffsetY = 0, bool clampWithinViewport = false)
    {
        CreateFloatingText(target, argText, Color.white, argType, viewportOffsetY, clampWithinViewport);
    }

    public void CreateFloatingText(GameObject target, string argText, Color argColor, FloatingTextType argType = FloatingTextType.DamegeText, float viewportOffsetY = 0, bool clampWithinViewport = false)
    {
        uiHudWindow.FloatingText(target, argText, argColor, argType, viewportOffsetY, clampWithinViewport);
    }

    public void CreateCombateSprite(GameObject target, CombatSpriteType argType)
    {
        uiHudWindow.CombatSprite(target, argType);
    }

    public void ShowStrikeCounter(int value)
    {
        uiHudWindow.ShowStrikeCounter(value);
    }

    public void HideStrikeCounter()
    {
        uiHudWindow.HideStrikeCounter();
    }

    public void ShowStrikeCounterText(int value)
    {
        uiHudWindow.ShowStrikeCounterText(value);
    }

    /// <summary>
    /// The token and slot from the window are passed to the sheet manager unchanged.
    /// </summary>
    private void OnReadyItemClick(char tokenFrom, int slot)
    {
        PlayerSheetManager.Instance.UseReadyItem(tokenFrom, slot);
    }

    private void OnReadyItemCooldownEnd()
    {
        UpdateReadItems();
    }

    /// <summary>
    /// After the sprites are updated, RefreshCombatHud re-checks the ready-item bar, which hides
    /// when every slot is empty.
    /// </summary>
    public void UpdateReadItems()
    {
        uiHudWindow.UpdateReadyItemSprite(equipment);
        uiHudWindow.UpdateFixedReadyItemSprite(equipment);

        RefreshCombatHud();
    }

    private void OnKipowerClick(int slot)
    {
        PlayerSheetManager.Instance.PlayerInvokeKiPower(slot);
    }

    /// <summary>
    /// The Ki bar shows only when it is allowed and at least one equipped slot is not empty.
    /// </summary>
    public void UpdateKiPowers()
    {
        KiPowerBase.IdEnum[] equipedKiPowersIds = PlayerSheetManager.Instance.EquipedKiPowersIds;
        uiHudWindow.UpdateKiPowerSprite(equipedKiPowersIds);
        uiHudWindow.ActiveKiPowers(canShowReadyKipower && !uiHudWindow.IsAllEquipedKiPowersSlotsEmpty(equipedKiPowersIds));
        RefreshCombatHud();
    }

    public void CreateParryIcon(GameObject owner, Transform targetTransform, bool followTarget)
    {
        uiHudWindow.CreateParryIcon(owner, targetTransform, followTarget);
    }

    public void ChangeParryIconToPerfect(GameObject owner)
    {
        uiHudWindow.ChangeParryIconToPerfect(owner);
    }

    public void ConfirmParryIcon(GameObject owner)
    {
        uiHudWindow.ConfirmParryIcon(owner);
    }

    public void DestroyParryIconOf(GameObject fromOwner)
    {
        uiHudWindow.DestroyParryIconOf(fromOwner);
    }

    /// <summary>
    /// Locks onto the icon's owner when it is not already locked and is alive, then parries it. The
    /// perfect flag comes from the owner. The parry is requested even when the owner is dead.
    /// </summary>
    public void ParryIconClicked(GameObject theOwner)
    {
        if(theOwner != null) {
            // Assumes the owner carries a CharacterComponent; ownerCharacter is used without a null check.
            CharacterComponent ownerCharacter = theOwner.GetComponent<CharacterComponent>();
            CharacterComponent player = PlayerController.Instance.getPlayerComponent();

            if (!player.HasLockTargetOf(ownerCharacter) && !ownerCharacter.IsDead())
            {
                player.SetLockTarget(ownerCharacter);
            }

            player.SetParryTo(ownerCharacter, ownerCharacter.CanReceivePerfectParry());
        } else {
            Debug.LogError("[HudManager] theOwner given is null!", this);
        }
    }

    /// <summary>
    /// Only showing is gated by canShowBlockIcon. DisableBlockIcon always reaches the window.
    /// </summary>
    public void ShowBlockIcon(Transform targetTranform)
    {
        if(canShowBlockIcon)
        {
            uiHudWindow.ShowBlockIcon(targetTranform);
        }
    }

    public void DisableBlockIcon()
    {
        uiHudWindow.DisableBlockIcon();
    }

    public UISmartObjectIcon CreateUiSmartObjectIcon()
    {
        return uiHudWindow.CreateUiSmartObjectIcon();
    }

    public UI3dItemIcon CreateUi3dItemIcon()
    {
        return uiHudWindow.CreateUi3dItemIcon();
    }

    public void CreateUiKipowerEffectActivated(string spriteName, float targetTime)
    {
        uiHudWindow.CreateKipowerUiActiveEffect(spriteName, targetTime);
    }

    public void CreateUiItemEffectActivated(string spriteName, float targetTime)
    {
        uiHudWindow.CreateItemUiActiveEffect(spriteName, targetTime);
    }

    /// <summary>
    /// Virtual joysticks are turned off for extended dialogue; the dialogue turns them back on
    /// when it closes.
    /// </summary>
    public void PlayExtendedDialog(DialogLineStruct[] dialogSpeechs, bool canAdvanceWithTap=true)
    {
        uiHudWindow.ConfigureExtendedDialogue(dialogSpeechs, canAdvanceWithTap);
        InputManager.Instance.TurnVirtualJoysticksOn(false);
    }

    public void AdvanceExtendedDialog()
    {
        uiHudWindow.AdvanceExtendedDialog();
    }

    /// <summary>
    /// Returns the dialogue component, so the caller can follow or stop that dialogue itself.
    /// </summary>
    public UIHudSimpleDialogueComponent PlaySimpleDialog(DialogLineStruct[] dialogSpeechs, bool canSkip)
    {
        return uiHudWindow.ConfigureSimpleDialogue(dialogSpeechs, canSkip);
    }

    public bool IsPlayingExtendedDialogue()
    {
        return uiHudWindow.IsPlayingExtendedDialogue();
    }

    public void RefreshCombatHud()
    {
        //For the tutorial
        uiHudWindow.SetActiveExitCombatButton(!onSideTutorialRight && canShowExitCombatButton && playerComponent.InCombatMode);
        // The change-weapon button also needs every melee weapon to be available. Ready items do
        // not depend on combat mode, only on the left tutorial flag, their gate and having a
        // non-empty slot.
        uiHudWindow.SetActiveChangeWeaponButton(!onSideTutorialRight && canShowChangeWeaponButton && playerComponent.InCombatMode && playerComponent.HasAllMeleeWeaponsAvailable());

        uiHudWindow.ActiveReadyItems(!onSideTutorialLeft && canShowReadyItems && !uiHudWindow.IsAllReadyItemsSlotsEmpty(equipment));
    }

    void OnChangeWeaponButtonClick()
    {
        PlayerController.Instance.TryToAlternateBetweenMeleeWeapons();
    }

    void OnExitCombatButtonClick()
    {
        // The exit-combat button only clears the player's lock target.
        PlayerController.Instance.getPlayerComponent().SetLockTarget(null);
    }

    /// <summary>
    /// The effect is created once, parented to the player at zero offset and unit scale, and later
    /// reactivated instead of created again.
    /// </summary>
    void OnLevelUp(int level)
    {
        if(levelUpFX == null)
        {
            levelUpFX = ParticlesController.Instance.CreateParticle(ParticlesController.ParticleType.LEVELUP, false);
            levelUpFX.transform.parent = PlayerController.Instance.transform;
            levelUpFX.transform.localPosition = Vector3.zero;
            levelUpFX.transform.localScale = Vector3.one;
        }
        else
        {
            levelUpFX.SetActive(true);
        }
        
        uiHudWindow.ShowLevelUpNotification(level);
        // The close timer of an earlier level-up is stopped, so the notice stays its full time
        // after the last one.
        if (levelUpCoroutine != null)
        {
            StopCoroutine(levelUpCoroutine);
        }
        levelUpCoroutine = StartCoroutine(CloseLevelUpNotification());
    }

    /// <summary>
    /// Closing the notice also deactivates the effect, so the next level-up can reuse it.
    /// </summary>
    IEnumerator CloseLevelUpNotification()
    {
        yield return new WaitForSeconds(LEVELUP_DESTROY_TIME);
        uiHudWindow.CloseLevelUpNotification();
        levelUpFX.SetActive(false);
    }

    /// <summary>
    /// Each vendor setter stores the request, then sends its AND with the matching show gate to the
    /// window.
    /// </summary>
    public void SetVendorsButtonsActive(bool active)
    {
        isVendorsButtonsActivated = active;
        uiHudWindow.SetVendorsButtonsActive(canShowVendorsButtons && isVendorsButtonsActivated);
    }

    public void SetSmithButtonActive(bool active)
    {
        isSmithButtonActivated = active;
        uiHudWindow.SetSmithButtonActive(canShowSmithButton && isSmithButtonActivated);
    }

    public void SetMerchantButtonActive(bool active)
    {
        isMerchantButtonActivated = active;
        uiHudWindow.SetMerchantButtonActive(canShowMerchantButton && isMerchantButtonActivated);
    }

    public void SetCookButtonActive(bool active)
    {
        isCookButtonActivated = active;
        uiHudWindow.SetCookButtonActive(canShowCookButton && isCookButtonActivated);
    }

    public void SetPriestButtonActive(bool active)
    {
        isPriestButtonActivated = active;
        uiHudWindow.SetPriestButtonActive(canShowPriestButton && isPriestButtonActivated);
    }

    public void SetWorldMapButtonActive(bool active)
    {
        isWorldMapButtonActivated = active;
        uiHudWindow.SetWorldMapButtonActive(canShowWorldMapButton && isWorldMapButtonActivated);
    }

    public void SetIAPVendorButtonActive(bool active)
    {
        isIAPVendorButtonActivated = active;
        uiHudWindow.SetIAPVendorButtonActive(canShowIAPVendorButton && isIAPVendorButtonActivated);
    }

    public void SetTimedRewardButtonActive(bool active)
    {
        uiHudWindow.SetTimedRewardButtonActive(active);
    }

    public void SetTimedRewardWarnnigActive(bool active)
    {
        uiHudWindow.SetTimedRewardWarnningActive(active);
    }

    /// <summary>
    /// The vendor click handlers forward to the public Action fields only when those are set.
    /// </summary>
    private void OnOutsidePriestButtonClick()
    {
        if(OnPriestButtonClick != null)
        {
            OnPriestButtonClick();
        }
    }

    private void OnOutsideCookButtonClick()
    {
        if (OnCookButtonClick != null)
        {
            OnCookButtonClick();
        }
    }

    private void OnOutsideMerchantButtonClick()
    {
        if (OnMerchantButtonClick != null)
        {
            OnMerchantButtonClick();
        }
    }

    private void OnOutsideSmithButtonClick()
    {
        if (OnSmithButtonClick != null)
        {
            OnSmithButtonClick();
        }
    }

    private void OnOutsideWorldMapButtonClick()
    {
        if (OnWorldMapButtonClick != null)
        {
            OnWorldMapButtonClick();
        }
    }

    private void OnOutsideIAPVendorButtonClick()
    {
        if (OnIAPVendorButtonClick != null)
        {
            OnIAPVendorButtonClick();
        }
    }

    /// <summary>
    /// The timed-reward button opens the reward window directly, without an Action field.
    /// </summary>
    private void OnOutsideTimedRwardButtonClick()
    {
        TimedRewardManager.Instance.ShowTimedRewardWindow();
    }
    #region(#@) private functions for UIHudWindow event's
    /// <summary>
    /// The four numbered ready-item clicks only write a log line. Using a ready item goes through
    /// OnReadyItemClick.
    /// </summary>
    private void OnOutsideReadyItemClick0()
    {
        Debug.Log("Você clicou no Item 0");
    }

    private void OnOutsideReadyItemClick1()
    {
        Debug.Log("Você clicou no Item 1");
    }

    private void OnOutsideReadyItemClick2()
    {
        Debug.Log("Você clicou no Item 2");
    }

    private void OnOutsideReadyItemClick3()
    {
        Debug.Log("Você clicou no Item 3");
    }
    #endregion
}
