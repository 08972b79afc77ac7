/*
 * Checks how a custom button with a 0.5 s hold threshold sorts presses into clicks and holds.
 * Listeners count the click, hold and release events, and Press sends a pointer down, lets
 * simulated time pass, then sends a pointer up.
 */
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class UICustomButtonTests : EngineTest
    {
        private int clicks, holds, releases;
        private UICustomButton button;

        public UICustomButtonTests()
        {
            // requiredHoldTime of 0.5 s is the line between a tap and a hold: the presses below
            // last 0.1 s or 1.5 s.
            button = Scenes.Add<UICustomButton>(Scenes.Make("Button"), "requiredHoldTime", 0.5f);
            button.onClick.AddListener(() => clicks++);
            button.onPressNHold.AddListener(() => holds++);
            button.onButtonRelease.AddListener(() => releases++);
            Load();
        }

        private void Press(float seconds)
        {
            button.OnPointerDown(new PointerEventData());
            Engine.RunSeconds(seconds);
            button.OnPointerUp(new PointerEventData());
            // The extra frame gives the button a chance to run after the release before the
            // counters are read.
            Engine.RunFrame();
        }

        [Fact]
        public void ShortTapClicks()
        {
            Press(0.1f);

            // The counters are checked in order as clicks, holds and releases.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { clicks, holds, releases });
        }

        [Fact]
        public void LongPressHoldsOnceAndDoesNotClickOnRelease()
        {
            // Held past 0.5 s the button raises its hold event only once, however long the press
            // lasts, and the release adds no click.
            Press(1.5f);
            Assert.Equal(new[] { 0, 1, 1 }, new[] { clicks, holds, releases });

            Press(1.5f);
            Assert.Equal(new[] { 0, 2, 2 }, new[] { clicks, holds, releases });

            // A short tap after the two holds clicks again, which shows the hold state is cleared
            // on each release.
            Press(0.1f);
            Assert.Equal(new[] { 1, 2, 3 }, new[] { clicks, holds, releases });
        }
    }
}
