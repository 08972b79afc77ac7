using System;
using UnityEngine;

namespace Ui
{
    /// <summary>
    /// This Window controlls the Weak Items sequence, and his daily feed depending on Epoch Time
    /// In order to use it, you should Call the SetupWeekItems method with an array of items with the 7 regarded elements.
    /// This UIWindow Should be tick to show just today, the rest is set ticked false by default.
    /// Both backbutton or window X button are indeed the sama behaviour. However, the big red button is supposed to Collect the reward daily item.
    /// </summary>
    public class UIDailyRewardsWindow : UIBaseWindow
    {
        [SerializeField]
        private UIDailyRewardsDay[] days;
        [SerializeField]
        private UIButton buttonCollect;
        [SerializeField]
        private UISprite lastDayBg;
        [SerializeField]
        private UISprite lastDayShine;

        [SerializeField]
        [Header("Lastday Sprites Resize")]
        private Vector2 lastdayBgSize;
        
        public Action OnOutsideCollectButtonClicked;
        public Action<int> OnOutsideDayItemClicked;       
        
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
            // Show always brings back the collect button, so hide it after Show if the reward is
            // already collected.
            ShowCollectButton();
        }
        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0f;
            Deactivate();
        }

        /// <summary>
        /// items needs at least days.Length entries. A null entry shows the placeholder slot.
        /// </summary>
        public void SetupWeekItems(Item[] items)
        {
            for (int i = 0; i < days.Length; i++)
            {
                days[i].SetupItemData(items[i]);
            }
        }
        public void SetDayChecks(int sequentialDaysCounter)
        {
            for (int i = 0; i < days.Length; i++)
            {
                // Days 0 through sequentialDaysCounter are checked, inclusive. A counter of 2
                // checks the first three days; -1 checks none.
                CheckDay(i, i <= sequentialDaysCounter);
            }
        }
        public void CheckDay(int dayId, bool value)
        {
            days[dayId].SetCheck(value);
        }
        /// <summary>
        /// today is a zero-based slot index and must be within days.
        /// </summary>
        public void SetupTodayCursor(int today)
        {
            //Its means is sunday, and we have to adjust the beehaviour manually
            if (today == 6)
            {
                lastDayBg.SetDimensions((int)lastdayBgSize.x, (int)lastdayBgSize.y);
            }
            // Only ever sets true; a previous today slot is not cleared here.
            days[today].SetToday(true);
        }
        public void SetupTomorrowCursor (int tomorrow)
        {
            //If we are on sunday this wont pass, its just a extra banner that shows tommorrows on current's day grid
            if (tomorrow < 7) 
                days[tomorrow].SetTomorrow(true);
        }

        public void ShowCollectButton ()
        {
            buttonCollect.gameObject.SetActive(true);
        }
        public void HideCollectButton()
        {
            buttonCollect.gameObject.SetActive(false);
        }
        public void OnCollectButtonClick()
        {
            // The collect click needs interaction enabled; item clicks do not check it.
            if(InteractionEnabled)
            if (OnOutsideCollectButtonClicked != null)
            {
                OnOutsideCollectButtonClicked();                
            }
        }
        public void OnItemClick(int dayIndex)
        {
            if (OnOutsideDayItemClicked!= null)
            {
                OnOutsideDayItemClicked(dayIndex);
            }
        }
    }
}
