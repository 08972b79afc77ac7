/*
 * Checks game data helpers without building a scene. TimeController turns date strings into
 * TimeComponent values, splits a difference into years down to seconds, converts to DateTime and
 * adds an interval to the current time. StatisticData crosses a new try into an authenticated
 * count and totals XP. VersionController keeps the first instance it sees.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DataTests : EngineTest
    {
        [Fact]
        public void TimeControllerParsesAndSplitsADifferenceIntoYearsMonthsAndDays()
        {
            TimeController controller = TimeController.getInstance();
            TimeComponent start = controller.stringToTimeComponent("2021-01-01-10:00:00");
            TimeComponent end = controller.stringToTimeComponent("2022-02-05-12:30:15");

            TimeComponent span = controller.timeSpan(start, end);

            // Besides the date part, the hours, minutes and seconds show a plain difference:
            // 12:30:15 minus 10:00:00 gives 2, 30 and 15.
            Assert.Equal(new[] { 1, 1, 5, 2, 30, 15 }, new[] { span.years, span.months, span.days, span.hours, span.minutes, span.seconds });
            Assert.Equal(new DateTime(2022, 2, 5, 12, 30, 15), controller.componentToDateTime(end));
            // A string with too few parts, such as "2020-01", throws IndexOutOfRangeException
            // instead of giving a partial result.
            Assert.Throws<IndexOutOfRangeException>(() => controller.stringToTimeComponent("2020-01"));
        }

        [Fact]
        public void TimeControllerAddsAnIntervalToNowCarryingSecondsMinutesAndHours()
        {
            TimeComponent now = TimeController.getInstance().getCurrentTime();
            // The fields are over their ranges on purpose: 90 s must carry into one minute and 30
            // s, and 25 h into one day and 1 h, leaving every field in range.
            var interval = new TimeComponent(false) { days = 9, seconds = 90, minutes = 0, hours = 25 };

            TimeComponent later = TimeController.getInstance().addIntervalInTimeComponent(interval);

            Assert.InRange(later.seconds, 0, 59);
            Assert.InRange(later.minutes, 0, 59);
            Assert.InRange(later.hours, 0, 23);
            // 90 + 25 × 3600 = 90090 s is the expected gain; the upper bound of 90092 allows the
            // clock to tick between the two calls.
            Assert.InRange(Seconds(later) - Seconds(now), 90 + 25 * 3600, 92 + 25 * 3600);
        }

        private static long Seconds(TimeComponent c)
        {
            // Counts only days, hours, minutes and seconds; years and months do not enter the
            // total.
            return ((c.days * 24L + c.hours) * 60 + c.minutes) * 60 + c.seconds;
        }

        [Fact]
        public void StatisticDataCrossesANewTryIntoTheAuthenticatedCountUpToTheBasis()
        {
            var basis = new StatisticData { Count = 3, XpUnit = 10 };
            var authenticated = new StatisticData { Count = 1 };
            var newTry = new StatisticData { Count = 1 };

            // The first cross returns 10, one XpUnit; after three crosses both counts reach 3, the
            // basis count, and the new try's XP is 3 × 10 = 30.
            Assert.Equal(10, StatisticData.CrossStatisticsData(basis, authenticated, newTry));
            StatisticData.CrossStatisticsData(basis, authenticated, newTry);
            StatisticData.CrossStatisticsData(basis, authenticated, newTry);

            Assert.Equal(3, newTry.Count);
            Assert.Equal(3, authenticated.Count);
            Assert.Equal(30, StatisticData.TotalGainedXpOnNewTry(basis, newTry));
            newTry.XpUnit = 5;
            // After XpUnit changes, CalculateTotalXp must be called before reading the total: 3 ×
            // 5 = 15.
            newTry.CalculateTotalXp();
            Assert.Equal(15, newTry.GetTotalXp());
        }

        [Fact]
        public void VersionControllerKeepsTheFirstInstanceAndTellsTheBetaBundle()
        {
            // The first controller, with "com.example.app", is judged a beta bundle; the second
            // one is refused with a logged error and the first is kept.
            var first = Scenes.Add<VersionController>(Scenes.Make("Version"), "bundleIdentifier", "com.example.app", "useExpansionFiles", true);
            Scenes.Add<VersionController>(Scenes.Make("Version2"), "bundleIdentifier", "com.example.game");
            Load();

            Assert.Same(first, VersionController.Instance);
            Assert.True(VersionController.Instance.BundleIdentifierIsBeta());
            Assert.True(VersionController.Instance.UseExpansionFiles);
            Assert.Contains(Engine.Logs, l => l.StartsWith("Error: [VersionController]"));
            // Destroying the kept instance clears VersionController.Instance to null.
            UnityEngine.Object.DestroyImmediate(first.gameObject);
            Assert.Null(VersionController.Instance);
        }
    }
}
