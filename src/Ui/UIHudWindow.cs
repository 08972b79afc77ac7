/*
 * Runs the in-game heads-up display: it shows and hides its panel, forwards HUD button presses to
 * public Action callbacks that outside code assigns, and spawns short-lived widgets from prefabs
 * (floating text, combat sprites, parry icons, dialogue boxes, interaction icons, active-effect
 * markers). Initialize must run first, because it caches the extended dialogue component, records
 * positions the strike counter and effects grid return to, and subscribes to the slidable buttons'
 * confirm and cooldown events. Parry icons are tracked per owning GameObject, so later calls can
 * upgrade, confirm or destroy one owner's icon. Ready-item and Ki power slots are redrawn from
 * equipment or equipped ids that callers pass in, and a static virtual stick flag picks between
 * touch and fixed ready-item controls.
 */
using Controllers.ControllerTypes;
using GameStates;
using KiPowers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using Store;
using System.Linq;
namespace Ui
{
    /// <summary>
    /// A window derived from UIBaseWindow. Its panel alpha, activation and interaction flag come
    /// from the base class, and every public method here acts on its serialized references.
    /// </summary>
    public class UIHudWindow : UIBaseWindow
    {
        //--------------------------------
        #region References
        [Header("References:")]
        [SerializeField]
        private UIWidget containerCombat;
        [SerializeField]
        private UIWidget containerInteractionIcons;
        [SerializeField]
        private UIWidget container3dItemIcons;
        [SerializeField]
        private TweenPosition containerResources;
        [SerializeField]
        private UIWidget containerCoins;
        [SerializeField]
        private UILabel labelMoney;
        [SerializeField]
        private UILabel labelCharm;
        [SerializeField]
        private GameObject moneyEarnedPrefab;
        [SerializeField]
        private UIWidget moneyEarnedContainer;
        [SerializeField]
        private UIAtlas kipowersAtlas;
        [SerializeField]
        private UIButton buttonExiteCombat;
        [SerializeField]
        private UIButton buttonChangeWeapon;
        [SerializeField]
        private UIButton buttonOfferPopup;
        [SerializeField]
        private UIWidget containerMissionChallenges;

        [Header("Mission Challenge")]
        [SerializeField]
        private GameObject containerProgress;
        [SerializeField]
        private UISprite firstStarReachedSprite;
        [SerializeField]
        private UISprite secondStarReachedSprite;
        [SerializeField]
        private UISprite thirdStarReachedSprite;
        #endregion

        #region Hud Colliders References
        [Header("Hud Colliders References:")]
        [SerializeField]
        private Collider buttonHackCollider;
        [SerializeField]
        private Collider buttonPauseCollider;
        [SerializeField]
        private Collider buttonChangeWeaponCollider;
        [SerializeField]
        private Collider buttonPlayerSheetCollider;
        [SerializeField]
        private Collider buttonExitCombatCollider;
        #endregion

        #region Floating Text Reference
        [Header("Floating Text Reference:")]
        [SerializeField]
        private GameObject floatingTextPrefab;
        #endregion

        #region Combat Sprite Reference
        [SerializeField]
        [Header("Combat Sprite Reference:")]
        private GameObject combatSpritePrefab;
        [SerializeField]
        private float spriteOffset;
        [SerializeField]
        private string criticalSpriteName;
        [SerializeField]
        private string stealthSpriteName;
        private Vector3 spritePositon;
        #endregion

        #region Strike Counter References
        private Vector3 instancePosition;

        [Header("Strike Counter References")]
        [SerializeField]
        private GameObject strikeCounterContainer;
        [SerializeField]
        private UIWidget strikeCounterCaracterContainer;
        [SerializeField]
        private UISprite firstCaracter;
        [SerializeField]
        private UISprite secondCaracter;
        [SerializeField]
        private UISprite strikeCounterBackground;
        [SerializeField]
        private TweenAlpha strikeCounterCaracterContainerTweenAlpha;
        [SerializeField]
        private TweenAlpha strikeCounterBackgroundTweenAlpha;
        [SerializeField]
        private string[] numberSpriteName;

        [SerializeField]
        private UILabel strikeCounterTextLabel;
        [SerializeField]
        private TweenAlpha strikeCounterTextTweenAlpha;
        /// <summary>
        /// Read in parallel with strikeCounterTexts. When the count equals
        /// strikeCounterTextNumbers[i], strikeCounterTexts[i] is shown, so strikeCounterTexts must
        /// be at least as long as this array.
        /// </summary>
        [SerializeField]
        private int[] strikeCounterTextNumbers;
        [SerializeField]
        private string[] strikeCounterTexts;

        /// <summary>
        /// Captured in Initialize, before any counter is drawn. Two-digit counts put the first
        /// digit back here, while single digits move it to local zero.
        /// </summary>
        private Vector3 strikeCounterFirstCaracterStartPosition;
        #endregion

        #region Ready Items - Touch Input References
        [SerializeField]
        [Header("Ready Items - Touch Input References:")]
        private GameObject readyItemsContainer;
        [SerializeField]
        private UISlidableButton readyItemsSlidableButton;
        #endregion

        #region Ready Items - Fixed Ready Items References
        [Header("Ready Items - Fixed Ready Items References:")]
        [SerializeField]
        private GameObject fixedReadyItemsContainer;
        [SerializeField]
        private UISlidableButton fixedReadyItemsButton;
        [SerializeField]
        private GameObject gamepadReadyItemsContainer;
        #endregion
        [SerializeField]
        private int firstReadyItemSlot;

        #region KiPowers Reference
        [Header("KiPowers Reference:")]
        [SerializeField]
        private GameObject kiPowersContainer;
        [SerializeField]
        private UISlidableButton kipowersSlidableButton;
        #endregion

        #region Fps Label Reference
        [Header("Fps Label Reference:")]
        [SerializeField]
        private GameObject fps;
        #endregion

        //--------------------------------
        #region Parry Icon
        [Header("Parry Icon:")]
        [SerializeField]
        private GameObject parryIconPrefab;
        [SerializeField]
        private GameObject duelParryIconPrefab;
        #endregion

        //--------------------------------
        #region Block Icon
        [Header("Block Icon:")]
        [SerializeField]
        private UIBlockIcon blockIcon;
        #endregion

        //--------------------------------
        #region Dialogue Reference
        [Header("Dialogue Reference:")]
        [SerializeField]
        private Transform simpleDialoguePanel;
        [SerializeField]
        private GameObject simpleDialoguePrefab;
        [SerializeField]
        private GameObject extendedDialogue;
        #endregion

        //--------------------------------
        #region SmartObject Icon
        [Header("SmartObject Icon:")]
        [SerializeField]
        private GameObject smartObjectIconPrefab;
        #endregion

        //--------------------------------
        #region Ui 3d Item Icon
        [SerializeField]
        [Header("Ui Item Icon:")]
        private GameObject ui3dItemIconPrefab;
        #endregion

        //--------------------------------
        #region Ui Active Effects
        [Header("Ui Active Effects:")]
        [SerializeField]
        private UIGrid uiActiveEffectsGrid;
        [SerializeField]
        private GameObject uiActiveEffectPrefab;
        /// <summary>
        /// Local position of the effects grid as it was at Initialize.
        /// </summary>
        private Vector3 activeEffectsNormalPosition;
        #endregion

        //--------------------------------
        #region Level Up
        [Header("Level Up:")]
        [SerializeField]
        private GameObject levelUpContainer;
        [SerializeField]
        private UILabel levelLabel;
        #endregion

        //--------------------------------
        #region CinematicBars
        [Header("CinematicBars")]
        [SerializeField]
        private UICinematicBarComponent uiCinematicsBarComponent;
        #endregion

        //--------------------------------
        #region Ako Vendors
        [Header("Ako Vendors")]
        [SerializeField]
        private GameObject akoVendorsContainer;
        [SerializeField]
        private GameObject smithButton;
        [SerializeField]
        private GameObject merchantButton;
        [SerializeField]
        private GameObject cookButton;
        [SerializeField]
        private GameObject priestButton;
        [SerializeField]
        private GameObject worldMapButton;

        [SerializeField]
        private GameObject iapVendorButton;
        #endregion

        #region Timed Reward
        [Header("Timed Reward")]
        [SerializeField]
        private GameObject timedRewardContainer;
        [SerializeField]
        private GameObject timedRewardWarnning;
        #endregion

        #region Offer Popup
        [SerializeField]
        [Header("Offer Popup")]
        private GameObject offerPopup;
        #endregion

        [SerializeField]
        [Header("Virtual Stick References")]
        public UILabel currentVirtualStickStatusLabel;

        //--------------------------------
        #region Callbacks
        public Action OnOutsideButtonPlayerBustClick;
        public Action OnOutsideButtonPauseClick;
        public Action OnOutsideButtonHackClick;
        /// <summary>
        /// Invoked without a null check by OnReadyItemOptionConfirmed, so it must be assigned
        /// before any ready-item option can be confirmed. It receives a slot type character and an
        /// absolute slot index.
        /// </summary>
        public Action<char, int> OnOutsideReadyItemReadyItemOptionConfirmed;
        /// <summary>
        /// Also invoked without a null check, by OnKipowerOptionConfirmed, and it receives the raw
        /// option index.
        /// </summary>
        public Action<int> OnOutsideKipowerOptionConfirmed;
        public Action<GameObject> OnOutsideParryIconClick;
        public Action OnOutsideChangeWeaponButtonClick;
        public Action OnOutsideOfferPopupButtonClick;
        public Action OnExitCombatButtonClick;
        public Action OnReadyItemCooldownEnd;
        public Action OnOutsideSmithButtonClick;
        public Action OnOutsideMerchantButtonClick;
        public Action OnOutsideCookButtonClick;
        public Action OnOutsidePriestButtonClick;
        public Action OnOutsideWorldMapButtonClick;
        public Action OnOutsideIAPVendorButtonClick;
        public Action OnOutsideTimedRwardButtonClick;
        public Action OnReadyItemClick0;
        public Action OnReadyItemClick1;
        public Action OnReadyItemClick2;
        public Action OnReadyItemClick3;
        #endregion

        private int currentItemReady;
        private int currentKiPower;

        /// <summary>
        /// Fetched from the extendedDialogue object in Initialize. A single component is reused for
        /// every extended dialogue.
        /// </summary>
        private UIHudExtendedDialogueComponent extendedDialogueComponent;
        /// <summary>
        /// Atlas that holds the "GUI_inventory_none" placeholder. Ready-item options fall back to
        /// it when an item's icon is found in no item atlas.
        /// </summary>
        private UIAtlas inventoryNoneAtlas;
        /// <summary>
        /// At most one parry icon per owner. Entries are removed on confirm or destroy, so an owner
        /// can get a new icon afterwards.
        /// </summary>
        private Dictionary<GameObject, UIParryIcon> parryIconsDictionary;

        private const float READY_ITEMS_AND_KIPOWER_COOLDOWN_TIME = 1.5f;

        private bool isOnDuelMode;

        /// <summary>
        /// Number of consecutive equipment slots, starting at firstReadyItemSlot, that
        /// IsAllReadyItemsSlotsEmpty inspects.
        /// </summary>
        private int NUMBER_OF_READY_ITEMS_SLOTS = 4;

        /// <summary>
        /// Must run once before the window is used. Each call adds the slider handlers again with
        /// +=, so a second call would make every confirm and cooldown event fire its callback
        /// twice.
        /// </summary>
        public override void Initialize()
        {
            extendedDialogueComponent = extendedDialogue.GetComponent<UIHudExtendedDialogueComponent>();
            // The window starts in the same state Close leaves it in: interaction off, invisible,
            // inactive.
            DisableInteraction();

            Panel.alpha = 0;
            Deactivate();
            parryIconsDictionary = new Dictionary<GameObject, UIParryIcon>();
            // Recorded here, before ShowStrikeCounter can move the first digit to zero for
            // single-digit counts.
            strikeCounterFirstCaracterStartPosition = firstCaracter.transform.localPosition;

            activeEffectsNormalPosition = uiActiveEffectsGrid.transform.localPosition;
            inventoryNoneAtlas = NguiUtils.FindAtlasThatContainsSprite("GUI_inventory_none", UIManager.Instance.ItemAtlas);

            // Both ready-item controls report to the same two handlers, so a confirm or cooldown
            // end on either one reaches the same outside callbacks.
            kipowersSlidableButton.OnOptionConfirmed += OnKipowerOptionConfirmed;
            readyItemsSlidableButton.OnOptionConfirmed += OnReadyItemOptionConfirmed;
            readyItemsSlidableButton.OnCooldownOverForAllOptions += OnReadyItemsCooldownOver;
            fixedReadyItemsButton.OnCooldownOverForAllOptions += OnReadyItemsCooldownOver;
            fixedReadyItemsButton.OnOptionConfirmed += OnReadyItemOptionConfirmed;
        }

        //--------------------------------
        #region Open and Close Api

        public override void Show()
        {
            // Activates first, then makes the panel visible, and only then accepts input. Close
            // runs the same steps in reverse.
            Activate();
            Panel.alpha = 1;
            EnableInteraction();
        }

        public override void Close()
        {
            // Input is cut before the panel is hidden and deactivated.
            DisableInteraction();
            Panel.alpha = 0;
            Deactivate();
        }
        #endregion

        /// <summary>
        /// Hides the HUD with alpha only, leaving its objects active. To keep taps from reaching
        /// HUD controls while the player sheet is open, it disables the five button colliders and
        /// the input of all three slidable buttons.
        /// </summary>
        public void SetupPlayerSheetOpenMode()
        {
            Panel.alpha = 0;
            buttonHackCollider.enabled = false;
            buttonPauseCollider.enabled = false;
            buttonChangeWeaponCollider.enabled = false;
            buttonPlayerSheetCollider.enabled = false;
            buttonExitCombatCollider.enabled = false;
            kipowersSlidableButton.DisableInput();
            readyItemsSlidableButton.DisableInput();
            fixedReadyItemsButton.DisableInput();
        }

        /// <summary>
        /// Undoes SetupPlayerSheetOpenMode by turning every listed collider and slider input back
        /// on, whatever state each one had before the sheet opened.
        /// </summary>
        public void SetupPlayerSheetClosedMode()
        {
            Panel.alpha = 1;
            buttonHackCollider.enabled = true;
            buttonPauseCollider.enabled = true;
            buttonChangeWeaponCollider.enabled = true;
            buttonPlayerSheetCollider.enabled = true;
            buttonExitCombatCollider.enabled = true;
            kipowersSlidableButton.EnableInput();
            readyItemsSlidableButton.EnableInput();
            fixedReadyItemsButton.EnableInput();
        }

        #region All Buttons Api
        /// <summary>
        /// Deactivates whole GameObjects rather than colliders, for pause, player sheet and the
        /// three slidable buttons. The hack, change weapon and exit combat buttons are left as they
        /// are. ShowHud reactivates the same five objects.
        /// </summary>
        public void HoverHud()
        {
            buttonPauseCollider.gameObject.SetActive(false);
            buttonPlayerSheetCollider.gameObject.SetActive(false);
            kipowersSlidableButton.gameObject.SetActive(false);
            readyItemsSlidableButton.gameObject.SetActive(false);
            fixedReadyItemsButton.gameObject.SetActive(false);
        }

        public void ShowHud()
        {
            buttonPauseCollider.gameObject.SetActive(true);
            buttonPlayerSheetCollider.gameObject.SetActive(true);
            kipowersSlidableButton.gameObject.SetActive(true);
            readyItemsSlidableButton.gameObject.SetActive(true);
            fixedReadyItemsButton.gameObject.SetActive(true);
        }

        public void SetActivePlayerSheetButton(bool active)
        {
            buttonPlayerSheetCollider.gameObject.SetActive(active);
        }

        public void SetActivePauseButton(bool active)
        {
            buttonPauseCollider.gameObject.SetActive(active);
        }

        #endregion

        #region Setters & Getters Resources
        public void SetActiveResourcesUi(bool active)
        {
            if (active)
            {
                containerResources.PlayForward();
            }
            else
            {
                containerResources.PlayReverse();
            }
        }
        #endregion

        #region Mission Challenges
        /// <summary>
        /// Only switches stars on. A false argument leaves an already shown star visible, because
        /// nothing here turns the star sprites off.
        /// </summary>
        public void UpdatedReachedStars(bool firstStarReached, bool secondStarReached, bool thirdStarReached)
        {
            if (firstStarReached)
            {
                firstStarReachedSprite.gameObject.SetActive(true);
            }
            if (secondStarReached)
            {
                secondStarReachedSprite.gameObject.SetActive(true);
            }
            if (thirdStarReached)
            {
                thirdStarReachedSprite.gameObject.SetActive(true);
            }
        }

        public void DeactivateMissionChallengesInfo()
        {
            containerProgress.SetActive(false); ;
        }
        #endregion

        #region Setters & Getters Money
        public void UpdateMoney(int money)
        {
            // The "#,###0" pattern groups thousands using the current culture and keeps a single
            // zero, so in an English culture 1234567 becomes "1,234,567" and 0 becomes "0".
            labelMoney.text = money.ToString("#,###0");

        }

        /// <summary>
        /// Spawns a popup only for positive gains; zero or negative amounts show nothing. The popup
        /// is positioned from the money label's transform and then parented under the shared
        /// container.
        /// </summary>
        public void ShowMoneyEarned(int quantity)
        {
            if (quantity > 0)
            {
                UIMoneyEarnedComponent instance = Instantiate(moneyEarnedPrefab).GetComponent<UIMoneyEarnedComponent>();
                instance.gameObject.SetActive(true);
                instance.PopulateMoneyText("+" + quantity, Color.white, labelMoney.gameObject.transform);
                instance.transform.parent = moneyEarnedContainer.transform;
            }
        }
        #endregion

        #region Setters & Getters Charm
        /// <summary>
        /// Unlike ShowMoneyEarned, there is no positive check here, so 0 shows "+0" and -5 shows
        /// "+-5".
        /// </summary>
        public void ShowCharmEarned(int quantity)
        {
            UIMoneyEarnedComponent instance = Instantiate(moneyEarnedPrefab).GetComponent<UIMoneyEarnedComponent>();
            instance.gameObject.SetActive(true);
            instance.PopulateMoneyText("+" + quantity, Color.white, labelCharm.gameObject.transform);
            instance.transform.parent = moneyEarnedContainer.transform;
        }

        public void UpdateCharm(int quantity)
        {
            // Plain ToString, so unlike money there are no thousands separators.
            labelCharm.text = quantity.ToString();
        }
        #endregion

        #region Button Events

        /// <summary>
        /// Each of these three handlers fires its callback only while the base window's interaction
        /// flag is set and a callback is assigned, so clicks after Close or before Show are
        /// dropped.
        /// </summary>
        public void ButtonPlayerBustOnClick()
        {
            if (InteractionEnabled && OnOutsideButtonPlayerBustClick != null)
            {
                OnOutsideButtonPlayerBustClick(); ;
            }
        }

        public void ButtonPauseOnClick()
        {
            if (InteractionEnabled && OnOutsideButtonPauseClick != null)
            {
                OnOutsideButtonPauseClick();
            }
        }

        public void ButtonHackOnClick()
        {
            if (InteractionEnabled && OnOutsideButtonHackClick != null)
            {
                OnOutsideButtonHackClick();
            }
        }
        #endregion

        #region Cinematic Bars
        public void ShowCinematicBars()
        {
            uiCinematicsBarComponent.ShowCinematicBars();
        }

        public void CloseCinematicBars()
        {
            uiCinematicsBarComponent.CloseCinematicBars();
        }
        #endregion

        #region Floating Text
        /// <summary>
        /// The target must carry a CharacterComponent. Its head pivot is turned into main camera
        /// viewport coordinates (0 to 1 across the screen), the Y offset is added, and the result
        /// is optionally clamped. Example: head at (0.9, 0.1) with offset 0.05 and clamping gives
        /// (0.775, 0.2).
        /// </summary>
        public void FloatingText(GameObject target, string argText, Color argColor, HudManager.FloatingTextType argType, float viewportOffsetY = 0, bool clampWithinViewport = false)
        {
            Transform head = target.GetComponent<CharacterComponent>().HeadPivot;
            Vector3 headPosBasedCamera = Camera.main.WorldToViewportPoint(head.position);
            headPosBasedCamera.y += viewportOffsetY;
            if (clampWithinViewport)
            {
                // The clamp keeps text off the outer 22.5% of the width and the outer 20% of the
                // height.
                headPosBasedCamera.x = Mathf.Clamp(headPosBasedCamera.x, 0.225f, 0.775f);
                headPosBasedCamera.y = Mathf.Clamp(headPosBasedCamera.y, 0.2f, 0.8f);
            }
            // Z held the distance from the main camera, which has no meaning for the UI camera, so
            // it is cleared before the point is mapped back to world space.
            headPosBasedCamera.z = 0;
            GameObject instance = Instantiate(floatingTextPrefab);
            // Assigning the parent keeps the world scale, so localScale is reset to one afterwards
            // to match the HUD's scale.
            instance.transform.parent = this.transform;
            instance.transform.position = UIManager.Instance.UiCamera.ViewportToWorldPoint(headPosBasedCamera);
            instance.transform.localScale = Vector3.one;
            instance.SetActive(true);
            // Receives the final world position together with the same viewport offset used to
            // place the text.
            instance.GetComponent<UIHudFloatingText>().PopulateFloatingText(argText, argColor, argType, instance.transform.position, viewportOffsetY);
        }
        #endregion

        #region Combat Sprite
        /// <summary>
        /// Uses the same head-to-UI-camera mapping as FloatingText, with the serialized
        /// spriteOffset in place of a caller-supplied offset and no clamping.
        /// </summary>
        public void CombatSprite(GameObject target, HudManager.CombatSpriteType argType)
        {
            Transform head = target.GetComponent<CharacterComponent>().HeadPivot;
            Vector3 headPosBasedCamera = Camera.main.WorldToViewportPoint(head.position);
            headPosBasedCamera.y += spriteOffset;
            headPosBasedCamera.z = 0;
            GameObject instance = Instantiate(combatSpritePrefab);
            instance.transform.parent = this.transform;
            instance.transform.position = UIManager.Instance.UiCamera.ViewportToWorldPoint(headPosBasedCamera);
            instance.transform.localScale = Vector3.one;
            instance.SetActive(true);

            // Only Critical and StealthKill configure a sprite name. Any other type leaves an
            // active instance with no sprite configured.
            if (argType == HudManager.CombatSpriteType.Critical)
            {
                instance.GetComponent<UIHudCombatSprites>().StartConfigureSprite(criticalSpriteName);
            }
            else if (argType == HudManager.CombatSpriteType.StealthKill)
            {
                instance.GetComponent<UIHudCombatSprites>().StartConfigureSprite(stealthSpriteName);
            }
        }
        #endregion

        #region Strike Counter
        /// <summary>
        /// Expects value ≥ 0. Every branch stops both fade tweens and forces alpha to 1, so the
        /// counter reappears at once even halfway through a HideStrikeCounter fade.
        /// </summary>
        public void ShowStrikeCounter(int value)
        {
            if (value < 100)
            {
                // For non-negative values, this test is true exactly when value ≥ 10. Example: 47
                // puts sprite 4 in the first digit at its start position and sprite 7 in the
                // second.
                if ((value - value % 10) > 0)
                {
                    strikeCounterCaracterContainerTweenAlpha.enabled = false;
                    strikeCounterBackgroundTweenAlpha.enabled = false;
                    strikeCounterCaracterContainer.alpha = 1;
                    strikeCounterBackground.alpha = 1;
                    secondCaracter.gameObject.SetActive(true);
                    secondCaracter.spriteName = numberSpriteName[value % 10];
                    firstCaracter.gameObject.SetActive(true);
                    firstCaracter.transform.localPosition = strikeCounterFirstCaracterStartPosition;
                    firstCaracter.spriteName = numberSpriteName[value / 10];
                }
                else
                {
                    // Single digit, for example 7: the second digit is hidden and the first moves
                    // to local zero, the container's centre, showing sprite 7.
                    strikeCounterCaracterContainerTweenAlpha.enabled = false;
                    strikeCounterBackgroundTweenAlpha.enabled = false;
                    strikeCounterCaracterContainer.alpha = 1;
                    strikeCounterBackground.alpha = 1;
                    secondCaracter.gameObject.SetActive(false);
                    firstCaracter.gameObject.SetActive(true);
                    firstCaracter.transform.localPosition = Vector3.zero;
                    firstCaracter.spriteName = numberSpriteName[value];
                }
            }
            else
            {
                // Counts of 100 or more are capped at a displayed 99.
                strikeCounterCaracterContainerTweenAlpha.enabled = false;
                strikeCounterBackgroundTweenAlpha.enabled = false;
                strikeCounterCaracterContainer.alpha = 1;
                strikeCounterBackground.alpha = 1;
                secondCaracter.gameObject.SetActive(true);
                secondCaracter.spriteName = numberSpriteName[9];
                firstCaracter.gameObject.SetActive(true);
                firstCaracter.transform.localPosition = strikeCounterFirstCaracterStartPosition;
                firstCaracter.spriteName = numberSpriteName[9];
            }
        }

        public void HideStrikeCounter()
        {
            // The tweens are re-enabled and reset before playing, so the fade always starts from
            // its first frame, even if an earlier fade had not finished.
            strikeCounterCaracterContainerTweenAlpha.enabled = true;
            strikeCounterBackgroundTweenAlpha.enabled = true;
            strikeCounterCaracterContainerTweenAlpha.ResetToBeginning();
            strikeCounterCaracterContainerTweenAlpha.PlayForward();
            strikeCounterBackgroundTweenAlpha.ResetToBeginning();
            strikeCounterBackgroundTweenAlpha.PlayForward();
        }

        /// <summary>
        /// Linear search where the first matching entry wins. Example: numbers {5, 10} with value
        /// 10 shows strikeCounterTexts[1]. With no match, the label and its tween are left
        /// untouched.
        /// </summary>
        public void ShowStrikeCounterText(int value)
        {
            for (int i = 0; i < strikeCounterTextNumbers.Length; ++i)
            {
                if (strikeCounterTextNumbers[i] == value)
                {
                    strikeCounterTextLabel.text = strikeCounterTexts[i];
                    strikeCounterTextTweenAlpha.ResetToBeginning();
                    strikeCounterTextTweenAlpha.PlayForward();
                    break;
                }
            }

        }

        #endregion

        #region Fixed Ready Items
        public void OnReadyItemOptionConfirmed(int index)
        {
            // The slot type character is the first letter of that enum member's name, 'E'. The
            // index is made absolute by adding firstReadyItemSlot, so option 1 with an offset of 6
            // reports slot 7.
            OnOutsideReadyItemReadyItemOptionConfirmed((UIPlayerSheetWindow.PlayerSheetSlotTypeEnum.E.ToString()[0]), firstReadyItemSlot + index);
        }

        /// <summary>
        /// Redraws the touch ready-item slider from the equipment. Slots must hold at least
        /// firstReadyItemSlot + OptionsQuantity entries. A filled slot shows its icon and quantity,
        /// and gets the placeholder with quantity 0 if no item atlas contains the icon.
        /// </summary>
        public void UpdateReadyItemSprite(EquipmentManager playerEquipment)
        {
            for (int i = 0; i < readyItemsSlidableButton.OptionsQuantity; i++)
            {
                if (playerEquipment.Slots[i + firstReadyItemSlot] != null)
                {
                    string itemsName = playerEquipment.Slots[i + firstReadyItemSlot].ItemData.SpriteIconName;
                    UIAtlas textureAtlas = NguiUtils.FindAtlasThatContainsSprite(itemsName, UIManager.Instance.ItemAtlas);
                    int quantity = playerEquipment.Slots[i + firstReadyItemSlot].ItemData.Quantity;
                    if (textureAtlas != null)
                    {
                        readyItemsSlidableButton.SetupOption(i, textureAtlas, itemsName, quantity);
                    }
                    else
                    {
                        readyItemsSlidableButton.SetupOption(i, inventoryNoneAtlas, "GUI_inventory_none", 0);
                    }
                    readyItemsSlidableButton.TurnOnOption(i);

                }
                else
                {
                    // An emptied slot is switched off only when it is not cooling down, so a
                    // just-used last item keeps its cooldown display until it ends.
                    if (!readyItemsSlidableButton.IsOptionInCooldown(i))
                    {
                        readyItemsSlidableButton.TurnOffOption(i);
                    }
                }
            }
        }

        /// <summary>
        /// Same logic as UpdateReadyItemSprite, applied to the fixed ready-item button, so each
        /// control needs its own refresh call.
        /// </summary>
        public void UpdateFixedReadyItemSprite(EquipmentManager playerEquipment)
        {
            for (int i = 0; i < fixedReadyItemsButton.OptionsQuantity; i++)
            {
                if (playerEquipment.Slots[i + firstReadyItemSlot] != null)
                {
                    string itemsName = playerEquipment.Slots[i + firstReadyItemSlot].ItemData.SpriteIconName;
                    UIAtlas textureAtlas = NguiUtils.FindAtlasThatContainsSprite(itemsName, UIManager.Instance.ItemAtlas);
                    int quantity = playerEquipment.Slots[i + firstReadyItemSlot].ItemData.Quantity;
                    if (textureAtlas != null)
                    {
                        fixedReadyItemsButton.SetupOption(i, textureAtlas, itemsName, quantity);
                    }
                    else
                    {
                        fixedReadyItemsButton.SetupOption(i, inventoryNoneAtlas, "GUI_inventory_none", 0);
                    }
                    fixedReadyItemsButton.TurnOnOption(i);
                }
                else
                {
                    if (!fixedReadyItemsButton.IsOptionInCooldown(i))
                    {
                        fixedReadyItemsButton.TurnOffOption(i);
                    }
                }
            }
        }

        /// <summary>
        /// Checks exactly NUMBER_OF_READY_ITEMS_SLOTS slots from firstReadyItemSlot, whatever the
        /// options count of either button, and stops at the first filled slot.
        /// </summary>
        public bool IsAllReadyItemsSlotsEmpty(EquipmentManager playerEquipment)
        {
            bool isEmpty = true;
            for (int i = firstReadyItemSlot; i < firstReadyItemSlot + NUMBER_OF_READY_ITEMS_SLOTS; i++)
            {
                if (playerEquipment.Slots[i] != null)
                {
                    isEmpty = false;
                    break;
                }
            }
            return isEmpty;
        }

        /// <summary>
        /// Subscribed on both ready-item controls, so the outside callback fires whenever either
        /// one reports all its options off cooldown.
        /// </summary>
        private void OnReadyItemsCooldownOver()
        {
            if (OnReadyItemCooldownEnd != null)
            {
                OnReadyItemCooldownEnd();
            }
        }

        /// <summary>
        /// Exactly one container can take the requested state. With the virtual stick on, the fixed
        /// container gets active and the touch container is always turned off; with it off, the
        /// roles swap.
        /// </summary>
        public void ActiveReadyItems(bool active)
        {
            if (CheckVirtualStickStatus() == false)
            {
                Debug.Log("Hue, está desativado!");
                readyItemsContainer.SetActive(active);
                fixedReadyItemsContainer.SetActive(false);
            }

            else if (CheckVirtualStickStatus() == true)
            {
                Debug.Log("WooooooW, ativado!");
                fixedReadyItemsContainer.SetActive(active);
                readyItemsContainer.SetActive(false);
            }
        }
        #endregion

        #region KiPowers
        /// <summary>
        /// The ids array needs at least OptionsQuantity entries. Unlike ready items, a None slot is
        /// turned off with no cooldown check.
        /// </summary>
        public void UpdateKiPowerSprite(KiPowerBase.IdEnum[] equipedKiPowersIds)
        {
            for (int i = 0; i < kipowersSlidableButton.OptionsQuantity; i++)
            {
                if (equipedKiPowersIds[i] != KiPowerBase.IdEnum.None)
                {
                    kipowersSlidableButton.SetupOption(i, KiPowersManager.Instance.GetActiveSpriteName(equipedKiPowersIds[i]));
                    kipowersSlidableButton.TurnOnOption(i);
                }
                else
                {
                    kipowersSlidableButton.TurnOffOption(i);
                }
            }
        }

        /// <summary>
        /// Scans the whole array and stops at the first id that is not None. An empty array counts
        /// as all empty.
        /// </summary>
        public bool IsAllEquipedKiPowersSlotsEmpty(KiPowerBase.IdEnum[] equipedKiPowersIds)
        {
            bool isEmpty = true;
            for (int i = 0; i < equipedKiPowersIds.Length; i++)
            {
                if (equipedKiPowersIds[i] != KiPowerBase.IdEnum.None)
                {
                    isEmpty = false;
                    break;
                }
            }
            return isEmpty;
        }
        /// <summary>
        /// Passes the raw option index, with no slot offset, unlike ready items.
        /// </summary>
        public void OnKipowerOptionConfirmed(int index)
        {
            OnOutsideKipowerOptionConfirmed(index);
        }

        public void ActiveKiPowers(bool active)
        {
            kiPowersContainer.SetActive(active);
        }
        #endregion

        #region Dialogues
        /// <summary>
        /// Each call creates a new dialogue instance under the panel. The window keeps no reference
        /// to it, so the returned component is the caller's handle to it.
        /// </summary>
        public UIHudSimpleDialogueComponent ConfigureSimpleDialogue(HudManager.DialogLineStruct[] speechs, bool canSkip)
        {
            GameObject instance = Instantiate(simpleDialoguePrefab);
            instance.transform.parent = simpleDialoguePanel;
            instance.transform.localScale = Vector3.one;
            instance.SetActive(true);
            UIHudSimpleDialogueComponent simpleDialogueComponent = instance.GetComponent<UIHudSimpleDialogueComponent>();
            simpleDialogueComponent.ConfigureSimpleDialogue(speechs, canSkip);
            return simpleDialogueComponent;
        }

        /// <summary>
        /// Reuses the single cached component. The object is activated before it is configured.
        /// </summary>
        public void ConfigureExtendedDialogue(HudManager.DialogLineStruct[] speechs, bool canAdvanceWithTap)
        {
            extendedDialogueComponent.gameObject.SetActive(true);
            extendedDialogueComponent.ConfigureExtendedDialogue(speechs, canAdvanceWithTap);
        }

        public void AdvanceExtendedDialog()
        {
            extendedDialogueComponent.AdvanceExtendedDialog();
        }

        /// <summary>
        /// Returns false if Initialize has not cached the component yet.
        /// </summary>
        public bool IsPlayingExtendedDialogue()
        {
            return extendedDialogueComponent != null && !extendedDialogueComponent.IsDone();
        }
        #endregion

        #region FPS
        public void ShowFps()
        {
            // Toggles based on activeInHierarchy. If a parent of the label is inactive, this reads
            // false on every call, so each call sets the label active again.
            fps.SetActive(!fps.activeInHierarchy);
        }
        #endregion

        #region Parry Icons
        /// <summary>
        /// Creates nothing when the owner already has an icon, even if the target differs. With
        /// followTarget the icon keeps tracking the transform; otherwise it is placed once from the
        /// target's current position.
        /// </summary>
        public void CreateParryIcon(GameObject owner, Transform targetTranform, bool followTarget)
        {
            if (!parryIconsDictionary.ContainsKey(owner))
            {
                GameObject instance = Instantiate(parryIconPrefab);
                instance.transform.parent = containerCombat.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localScale = Vector3.one;
                instance.transform.rotation = Quaternion.identity;
                instance.SetActive(true);
                parryIconsDictionary[owner] = instance.GetComponent<UIParryIcon>();
                if (followTarget)
                {
                    parryIconsDictionary[owner].SetTargetToFollow(targetTranform);
                }
                else
                {
                    parryIconsDictionary[owner].UpdatePositionBasedOnTarget(targetTranform);
                }
            }
        }

        public void ChangeParryIconToPerfect(GameObject owner)
        {
            if (parryIconsDictionary.ContainsKey(owner))
            {
                parryIconsDictionary[owner].SetupPerfectState();
            }
        }

        /// <summary>
        /// The icon handles its own delayed removal. The entry is dropped at once, so
        /// CreateParryIcon can give the same owner a new icon while the old one is still finishing.
        /// </summary>
        public void ConfirmParryIcon(GameObject owner)
        {
            if (parryIconsDictionary.ContainsKey(owner))
            {
                parryIconsDictionary[owner].ConfirmAndDestroyInADelayedTime();
                parryIconsDictionary[owner] = null;
                parryIconsDictionary.Remove(owner);
            }
        }

        /// <summary>
        /// Unlike ConfirmParryIcon, this asks the icon to destroy itself directly, and it also
        /// removes the entry so the owner can receive a new icon.
        /// </summary>
        public void DestroyParryIconOf(GameObject owner)
        {
            if (parryIconsDictionary.ContainsKey(owner))
            {
                parryIconsDictionary[owner].DestroyParryIcon();
                parryIconsDictionary[owner] = null;
                parryIconsDictionary.Remove(owner);
            }
        }

        public void ParryIconOnClick(GameObject parryIconClicked)
        {
            // The collider is disabled first so a second tap on the same icon is ignored.
            parryIconClicked.GetComponent<Collider>().enabled = false;
            if (OnOutsideParryIconClick != null)
            {
                // Finds the owner by searching for the entry whose icon is the clicked object. If
                // the icon was already removed, FirstOrDefault returns a default pair and the
                // callback receives a null owner.
                OnOutsideParryIconClick(parryIconsDictionary.FirstOrDefault(item => item.Value.gameObject == parryIconClicked).Key);
            }
        }
        #endregion

        #region Block Icon

        /// <summary>
        /// A single shared block icon, reused and retargeted on each call.
        /// </summary>
        public void ShowBlockIcon(Transform targetTranform)
        {
            blockIcon.gameObject.SetActive(true);
            blockIcon.SetTargetToFollow(targetTranform);
        }

        public void DisableBlockIcon()
        {
            blockIcon.gameObject.SetActive(false);
        }
        #endregion

        #region UISmartObject Icon
        /// <summary>
        /// Returns the icon's component so the caller can drive it. The instance is parented under
        /// the interaction icon container with its local transform reset.
        /// </summary>
        public UISmartObjectIcon CreateUiSmartObjectIcon()
        {
            GameObject instance = Instantiate(smartObjectIconPrefab);
            instance.transform.parent = containerInteractionIcons.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.rotation = Quaternion.identity;
            instance.SetActive(true);
            return instance.GetComponent<UISmartObjectIcon>();
        }
        #endregion

        #region UI 3d Item Icon
        /// <summary>
        /// Same pattern as the smart object icon, parented under the 3D item icon container.
        /// </summary>
        public UI3dItemIcon CreateUi3dItemIcon()
        {
            GameObject instance = Instantiate(ui3dItemIconPrefab);
            instance.transform.parent = container3dItemIcons.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
            instance.transform.rotation = Quaternion.identity;
            instance.SetActive(true);
            return instance.GetComponent<UI3dItemIcon>();
        }
        #endregion

        #region UI Active Effects
        public void CreateKipowerUiActiveEffect(string spriteName, float targetTime)
        {
            CreateUiActiveEffect(kipowersAtlas, spriteName, targetTime);
        }

        /// <summary>
        /// No effect is created when no item atlas contains the sprite.
        /// </summary>
        public void CreateItemUiActiveEffect(string spriteName, float targetTime)
        {
            UIAtlas itemsAtlas = NguiUtils.FindAtlasThatContainsSprite(spriteName, UIManager.Instance.ItemAtlas);
            if (itemsAtlas != null)
            {
                CreateUiActiveEffect(itemsAtlas, spriteName, targetTime);
            }
        }

        /// <summary>
        /// Only the scale is set here, copied from the prefab. The component's Setup receives the
        /// atlas, the sprite and the target time.
        /// </summary>
        private void CreateUiActiveEffect(UIAtlas atlas, string spriteName, float targetTime)
        {
            GameObject instance = Instantiate(uiActiveEffectPrefab);
            UIActiveEffect instanceScript = instance.GetComponent<UIActiveEffect>();
            instanceScript.Setup(atlas, spriteName, targetTime);
            instance.transform.localScale = uiActiveEffectPrefab.transform.localScale;
            instance.SetActive(true);
        }
        #endregion

        #region UI Change Weapon Button
        public void SetActiveChangeWeaponButton(bool active)
        {
            buttonChangeWeapon.gameObject.SetActive(active);
        }

        /// <summary>
        /// Unlike pause and hack, this handler and the other click handlers below do not check the
        /// interaction flag; they only check that a callback is assigned.
        /// </summary>
        public void OnChangeWeaponButtonClick()
        {
            if (OnOutsideChangeWeaponButtonClick != null)
            {
                OnOutsideChangeWeaponButtonClick();
            }
        }
        #endregion

        #region UI Exit Combat Button
        public void SetActiveExitCombatButton(bool active)
        {
            buttonExiteCombat.gameObject.SetActive(active);
        }

        public void OnExitCombatButtonClicked()
        {
            if (OnExitCombatButtonClick != null)
            {
                OnExitCombatButtonClick();
            }
        }
        #endregion
        #region UI Level Up
        public void ShowLevelUpNotification(int level)
        {
            levelUpContainer.SetActive(true);
            // Concatenating with an empty string turns the level number into text.
            levelLabel.text = "" + level;
        }

        public void CloseLevelUpNotification()
        {
            levelUpContainer.SetActive(false);
        }
        #endregion
        #region UI Offer Popup
        public void SetActiveOfferPopupButton(bool active)
        {
            buttonOfferPopup.gameObject.SetActive(active);
        }

        public void SetActiveOfferWindow(bool active)
        {
            offerPopup.gameObject.SetActive(active);
        }

        public void OnOfferPopupButtonClick()
        {
            if (OnOutsideOfferPopupButtonClick != null)
            {
                OnOutsideOfferPopupButtonClick();
            }
        }
        #endregion

        #region Ako Vendors Buttons
        #region Callbacks
        /// <summary>
        /// Each vendor and reward handler forwards the click only when its callback is assigned.
        /// </summary>
        public void OnSmithButtonClick()
        {
            if (OnOutsideSmithButtonClick != null)
            {
                OnOutsideSmithButtonClick();
            }
        }

        public void OnMerchantButtonClick()
        {
            if (OnOutsideMerchantButtonClick != null)
            {
                OnOutsideMerchantButtonClick();
            }
        }

        public void OnCookButtonClick()
        {
            if (OnOutsideCookButtonClick != null)
            {
                OnOutsideCookButtonClick();
            }
        }

        public void OnPriestButtonClick()
        {
            if (OnOutsidePriestButtonClick != null)
            {
                OnOutsidePriestButtonClick();
            }
        }

        public void OnWorldMapButtonClick()
        {
            if (OnOutsideWorldMapButtonClick != null)
            {
                OnOutsideWorldMapButtonClick();
            }
        }

        public void OnIAPVendorButtonClick()
        {
            if (OnOutsideIAPVendorButtonClick != null)
            {
                OnOutsideIAPVendorButtonClick();
            }
        }

        public void OnTimedRewardButtonClick()
        {
            if (OnOutsideTimedRwardButtonClick != null)
            {
                OnOutsideTimedRwardButtonClick();
            }
        }
        #endregion
        /// <summary>
        /// Toggles the whole vendor container. The single-button setters below change individual
        /// buttons inside it, and those buttons stay hidden while the container is off.
        /// </summary>
        public void SetVendorsButtonsActive(bool active)
        {
            akoVendorsContainer.SetActive(active);
        }

        public void SetSmithButtonActive(bool active)
        {
            smithButton.SetActive(active);
        }

        public void SetMerchantButtonActive(bool active)
        {
            merchantButton.SetActive(active);
        }

        public void SetCookButtonActive(bool active)
        {
            cookButton.SetActive(active);
        }

        public void SetPriestButtonActive(bool active)
        {
            priestButton.SetActive(active);
        }

        public void SetWorldMapButtonActive(bool active)
        {
            worldMapButton.SetActive(active);
        }

        public void SetIAPVendorButtonActive(bool active)
        {
            iapVendorButton.SetActive(active);
        }

        public void SetTimedRewardButtonActive(bool active)
        {
            timedRewardContainer.SetActive(active);
        }
        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        /// Length - 1. All four test senders pass 10, a zero TimeSpan and the "Daily Reward" title,
        /// then log the picked index and text.
        /// </summary>
        public void SendNotificationTest1()
        {
            string[] texts = new string[] { "Villagers need your help! Come back before it’s too late!",
            "Lord Asano is in danger. Get back and fight!", "There’re strangers surrounding the castle. Get back and check!",
            "There’s someone surrounding the castle. Get back and investigate!", "Hurry up! Pirates are scaring the villagers." };

            int randomIndex = UnityEngine.Random.Range(0, texts.Length);
            PushNotificationManager.Instance.SendNotification(10, new TimeSpan(0, 0, 0), "Daily Reward", texts[randomIndex]);
            Debug.Log(randomIndex);
            Debug.Log(texts[randomIndex]);
        }
        public void SendNotificationTest2()
        {
            string[] text = new string[] { "Hey Oishi, I’ve brought some goods for you!",
                "Hey Samurai, you have goods to be collected!","Hey Samurai, I’ve some supplies for you!",
                "Get back now and check out your new prizes!","Look at that! Supply chests filled!",
                "Look at that! someone left a gift for you!","Your reward chest is now available!"};
            // The bound 7 is written out and equals this array's seven entries, so a string added
            // to the array would never be picked unless the bound changes too.
            int randomIndex = UnityEngine.Random.Range(0, 7);
            PushNotificationManager.Instance.SendNotification(10, new TimeSpan(0, 0, 0), "Daily Reward", text[randomIndex]);
            Debug.Log(randomIndex);
            Debug.Log(text[randomIndex]);
        }
        public void SendNotificationTest3()
        {
            string[] reward1 = new string[] { "Come back and get your daily reward!",
                "Your daily reward is available!","Do you need supplies? Get your daily reward!",
            "Don’t forget to get your daily reward!","Get back to the fighting.On the way, get your daily reward.",
            "A Samurai needs supplies as well.Take your daily reward.",
                "Take your daily reward before the day ends.","Hey Samurai, your daily reward is waiting!",
                "Hey Samurai, your daily reward is available!","Collect your daily reward and get back to the action!"};
            int randomIndex = UnityEngine.Random.Range(0, reward1.Length);
            PushNotificationManager.Instance.SendNotification(10, new TimeSpan(0, 0, 0), "Daily Reward", reward1[randomIndex]);
            Debug.Log(randomIndex);
            Debug.Log(reward1[randomIndex]);
        }
        public void SendNotificationTest4()
        {
            string[] text = new string[] { "Get back and play the newest challenge!",
                "A new challenge is available! Are you up to it?","Draw your sword and fight the new challenge!",
                "Hey Samurai, a daily challenge is available!","Daily task available.Are you ready for it ?",
                "Complete today task and earn prizes!","Complete tasks and earn rewards!"};
            int randomIndex = UnityEngine.Random.Range(0, text.Length);
            PushNotificationManager.Instance.SendNotification(10, new TimeSpan(0, 0, 0), "Daily Reward", text[randomIndex]);
            Debug.Log(randomIndex);
            Debug.Log(text[randomIndex]);
        }
        public void SetTimedRewardWarnningActive(bool active)
        {
            timedRewardWarnning.SetActive(active);
        }
        #endregion
        /// <summary>
        /// These four handlers forward taps on ready-item slots 0 to 3, and each fires only if its
        /// callback is assigned.
        /// </summary>
        public void OnReadyItemIndex_0_Click()
        {
            if (OnReadyItemClick0 != null)
            {
                OnReadyItemClick0();
            }
        }

        public void OnReadyItemIndex_1_Click()
        {
            if (OnReadyItemClick1 != null)
            {
                OnReadyItemClick1();
            }
        }

        public void OnReadyItemIndex_2_Click()
        {
            if (OnReadyItemClick2 != null)
            {
                OnReadyItemClick2();
            }
        }

        public void OnReadyItemIndex_3_Click()
        {
            if (OnReadyItemClick3 != null)
            {
                OnReadyItemClick3();
            }
        }

        //Faz a verificação de ativação e de-ativação
        private bool CheckVirtualStickStatus()
        {
            // Returns the static pause manager flag unchanged. ActiveReadyItems reads it to choose
            // between the touch and fixed ready-item containers.
            if (PauseManager.virtualStickActivationStatus == true)
            {
                return true;
            }
            return false;
        }

    }
}
