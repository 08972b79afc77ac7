/*
 * Runs a storage screen with two grids, an interactor grid and a storage grid, each filled with
 * drag-and-drop slots built from one prefab. UpdateItemDesks first grows each slot list to the
 * size of its item list, then shows one slot per item and hides the rest, so slots are reused and
 * never destroyed. Dragging a slot shows the drop area for the other side: store for interactor
 * items and carry for storage items. A drop on either area reports the slot index through
 * OnDropItemOnStoreArea or OnDropItemOnCarryArea. Scroll view drag events keep two flags that
 * other code can read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
    public class UIPlayerStorageWindow : UIBaseWindow
    {
        [SerializeField] private GameObject itemSlotPrefab;

        [SerializeField] private UILabel playerLevelLabel;

        [Header("InteractorSetup: ")]
        [SerializeField] private UIScrollView interactorScrollView;
        [SerializeField] private UIDragScrollView interactorDragScrollView;
        [SerializeField] private UIGrid interactorItemsGrid;

        [Header("Storage Setup: ")] 
        [SerializeField] private UIScrollView storageScrollView;
        [SerializeField] private UIDragScrollView storageDragScrollView;
        [SerializeField] private UIGrid storageItemsGrid;
        
        [Header("Pack and Store Areas Setup")]
        [SerializeField] private GameObject carryArea;
        [SerializeField] private GameObject storeArea;

        /// <summary>
        /// These lists only ever grow; a slot's SlotIndex equals its position in the list, and
        /// surplus slots are hidden rather than removed.
        /// </summary>
        private List<UIPlayerStorageDragAndDropItem> interactorItemSlots;
        private List<UIPlayerStorageDragAndDropItem> storageItemSlots;

        /// <summary>
        /// Interactor and Storage name the two slot lists, while Store and Carry name the drop
        /// areas passed as the surface to OnItemMove.
        /// </summary>
        public enum PlayerStorageSlotTypeEnum
        {
            Interactor,
            Storage,
            Store,
            Carry
        }

        /// <summary>
        /// True between a scroll view's onDragStarted and onDragFinished events, which are wired up
        /// in Start.
        /// </summary>
        private bool isMovingInteractorScrollView;
        private bool isMovingStorageScrollView;
        
        public bool IsMovingInteractorScrollView
        {
            get { return isMovingInteractorScrollView; }
        }

        public bool IsMovingStorageScrollView
        {
            get { return isMovingStorageScrollView; }
        }

        public System.Action OnOutsideCloseButtonClicked;
        
        /// <summary>
        /// Receives only the dragged slot's index; the caller is not told which list the slot came
        /// from.
        /// </summary>
        public System.Action<int> OnDropItemOnCarryArea;
        
        public System.Action<int> OnDropItemOnStoreArea;

        public override void Initialize()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        public override void Show()
        {
            Activate();
            Panel.alpha = 1f;
            EnableInteraction();
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        /// <summary>
        /// The lists are created on Awake so that UpdateItemDesks can count and fill them.
        /// </summary>
        private void Awake()
        {
            interactorItemSlots = new List<UIPlayerStorageDragAndDropItem>();
            storageItemSlots = new List<UIPlayerStorageDragAndDropItem>();
        }

        private void Start()
        {
            // Each scroll view is optional; a missing one just leaves its flag false.
            if (interactorScrollView != null)
            {
                interactorScrollView.onDragStarted += OnInteractorScrollViewDragStart;
                interactorScrollView.onDragFinished += OnInteractorScrollViewDragFinish;
            }

            if (storageScrollView != null)
            {
                storageScrollView.onDragStarted += OnStorageScrollViewDragStart;
                storageScrollView.onDragFinished += OnStorageScrollViewDragFinish;
            }
        }

        public void UpdatePlayerLevel(int level)
        {
            playerLevelLabel.text = level.ToString();
        }

        /// <summary>
        /// Both lists must be non-null. With 3 interactor slots and 5 items, two slots are created
        /// and all five are shown; a later call with 2 items keeps five slots but hides slots 2 to
        /// 4.
        /// </summary>
        public void UpdateItemDesks(List<Item> interactorItemsDesk, List<Item> storageItemsDesk)
        {
            FixUiItemsSlotsCapacities(interactorItemsDesk.Count, storageItemsDesk.Count);

            for (var i = 0; i < interactorItemSlots.Count; i++)
            {
                if (i < interactorItemsDesk.Count)
                {
                    interactorItemSlots[i].ParentGameObject.SetActive(true);
                    interactorItemSlots[i].UpdateSlot(interactorItemsDesk[i]);
                }
                else
                {
                    interactorItemSlots[i].ParentGameObject.SetActive(false);
                }
            }

            for (var i = 0; i < storageItemSlots.Count; i++)
            {
                if (i < storageItemsDesk.Count)
                {
                    storageItemSlots[i].ParentGameObject.SetActive(true);
                    storageItemSlots[i].UpdateSlot(storageItemsDesk[i]);
                }
                else
                {
                    storageItemSlots[i].ParentGameObject.SetActive(false);
                }
            }
        }

        private void FixUiItemsSlotsCapacities(int interactorDeskCapacity, int storageDeskCapacity)
        {
            // Runs once per missing slot, so 5 items and 3 slots add two. When the list already
            // has as many slots as items or more, the start value is zero or negative and nothing
            // is added.
            for (var i = interactorDeskCapacity - interactorItemSlots.Count; i > 0; i--)
            {
                InstantiateAndInsertUiItemSlot(PlayerStorageSlotTypeEnum.Interactor);
            }

            for (var i = storageDeskCapacity - storageItemSlots.Count; i > 0; i--)
            {
                InstantiateAndInsertUiItemSlot(PlayerStorageSlotTypeEnum.Storage);
            }
        }

        private void InstantiateAndInsertUiItemSlot(PlayerStorageSlotTypeEnum slotType)
        {
            // Store and Carry types fall through without creating anything.
            if (slotType == PlayerStorageSlotTypeEnum.Interactor ||
                slotType == PlayerStorageSlotTypeEnum.Storage)
            {
                int itemIndex;
                UIDragScrollView dragScrollView;
                UIScrollView scrollView;
                UIGrid itemsGrid;
                List<UIPlayerStorageDragAndDropItem> slotList;

                if (slotType == PlayerStorageSlotTypeEnum.Interactor)
                {
                    // Taking the count before adding makes the new slot's index equal to its list
                    // position: a list of 3 gives index 3.
                    itemIndex = interactorItemSlots.Count;
                    dragScrollView = interactorDragScrollView;
                    scrollView = interactorScrollView;
                    itemsGrid = interactorItemsGrid;
                    slotList = interactorItemSlots;
                }
                else
                {
                    itemIndex = storageItemSlots.Count;
                    dragScrollView = storageDragScrollView;
                    scrollView = storageScrollView;
                    itemsGrid = storageItemsGrid;
                    slotList = storageItemSlots;
                }

                GameObject itemSlot = Instantiate(itemSlotPrefab);
                // Activated explicitly so the copy shows even if the prefab asset is saved
                // inactive.
                itemSlot.SetActive(true);

                var slot = itemSlot.GetComponentInChildren<UIPlayerStorageDragAndDropItem>();
                slot.Type = slotType;
                slot.SlotIndex = itemIndex;
                slot.DragCustomScrollview = dragScrollView;
                // Each slot's drag scroll component is pointed at its own grid's scroll view, so
                // dragging on a slot scrolls that list.
                slot.DragScrollView.scrollView = scrollView;
                slotList.Add(itemSlot.GetComponentInChildren<UIPlayerStorageDragAndDropItem>());

                // The grid takes the slot as a child, then its scale is set to one so it keeps
                // unit size under the grid.
                itemsGrid.AddChild(itemSlot.transform);
                itemSlot.transform.localScale = Vector3.one;
            }
        }

        public void OnCloseButtonClick()
        {
            if (OnOutsideCloseButtonClicked != null)
            {
                OnOutsideCloseButtonClicked();
            }
        }

        public void OnItemMove(PlayerStorageSlotTypeEnum itemType,
                               int itemSlot,
                               PlayerStorageSlotTypeEnum surfaceType)
        {
            // Only the Carry and Store surfaces report a drop; any other surface type is ignored.
            if (surfaceType == PlayerStorageSlotTypeEnum.Carry)
            {
                if (OnDropItemOnCarryArea != null)
                {
                    OnDropItemOnCarryArea(itemSlot);
                }
            }
            else if (surfaceType == PlayerStorageSlotTypeEnum.Store)
            {
                if (OnDropItemOnStoreArea != null)
                {
                    OnDropItemOnStoreArea(itemSlot);
                }
            }
        }

        /// <summary>
        /// Shows the area an item from this side can be dropped on; OnDragReleaseItem hides the
        /// same area for the same type.
        /// </summary>
        public void OnStartDragItem(int slot, PlayerStorageSlotTypeEnum type)
        {
            if (type == PlayerStorageSlotTypeEnum.Interactor)
            {
                ShowStoreArea(slot);
            }
            else if (type == PlayerStorageSlotTypeEnum.Storage)
            {
                ShowCarryArea(slot);
            }
        }

        public void OnDragReleaseItem(PlayerStorageSlotTypeEnum type)
        {
            if (type == PlayerStorageSlotTypeEnum.Interactor)
            {
                storeArea.SetActive(false);
            }
            else if (type == PlayerStorageSlotTypeEnum.Storage)
            {
                carryArea.SetActive(false);
            }
        }

        private void ShowStoreArea(int itemIndex)
        {
            storeArea.SetActive(true);
        }

        private void ShowCarryArea(int itemIndex)
        {
            carryArea.SetActive(true);
        }

        private void OnInteractorScrollViewDragStart()
        {
            isMovingInteractorScrollView = true;
        }

        private void OnInteractorScrollViewDragFinish()
        {
            isMovingInteractorScrollView = false;
        }

        private void OnStorageScrollViewDragStart()
        {
            isMovingStorageScrollView = true;
        }

        private void OnStorageScrollViewDragFinish()
        {
            isMovingStorageScrollView = false;
        }
    }
}
