/*
 * Each test starts from the fresh game that the Play constructor builds, and some call Start again
 * to check what survives a restart through the same PlayerPrefs file. Tests drive the game with
 * text commands and with direct calls on the game's classes. They read the results back from UI
 * text, PlayerPrefs, the tracker and the captured console output. QuietRound is the shared setup
 * for dot rules: the columns are stopped, so every dot on screen is one the test placed itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Billing;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DotsTests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests : Play
    {
        /// <summary>
        /// The doubler's product id, used both to mark it paid in the store and to expect it among
        /// the restored products.
        /// </summary>
        const string Doubler = "com.elvonia.dots.doubler";

        /// <summary>A round past its tutorial with the columns stopped and two dots linked, so that bad and star dots can come.</summary>
        void QuietRound(Action before = null)
        {
            // A best score of 10 moves the round past its tutorial, and the before hook lets a
            // test set PlayerPrefs before the scene reads them.
            Start(bestScore: 10, before: before);
            Run("click Menu DoAction Start");
            Quiet();
            // Two linked dots from the outer-left and inner-left columns; a later test dot at 0.73
            // or 2.19 is placed to the right of the last one.
            Touch(AddDot(-2.19f, 50));
            Touch(AddDot(-0.73f, 50));
        }

        [Fact]
        public void GameControl_ALinkedStarDoublesWithTheDoublerAndStarsNeverGoBelowZero()
        {
            // The doubler flag is set before the scene is built, so the game sees it from the
            // first frame.
            QuietRound(() => PlayerPrefs.SetInt("starDoubler", 1));
            // A type roll of 22 gives a star, as the next assert checks.
            Dot star = AddDot(0.73f, 22);
            Assert.Equal("star", star.type);
            Touch(star);
            // The expected 3 counts the three touched dots, and the 2 is the one star doubled.
            Assert.Equal("3", game.scoreUI.text);
            Assert.Equal("2", game.starsUI.text);
            Assert.Equal("+2", game.starsRoundUI.text);
            Assert.Equal(1, eTracker.GetInt("stars_collected", 0));

            // Taking 5 from 2 stars would go negative, so the count is expected to stop at 0.
            game.AddStars(-5);
            Assert.Equal("0", game.starsUI.text);
            // The one-second wait is needed because a menu action locks the buttons for a while,
            // as the menu test shows.
            Run("wait 1", "click Menu DoAction VideoShow");
            Assert.Equal("+50", Find<Text>("Amount").text);
        }

        [Fact]
        public void GameControl_AfterARoundAPlayerWithStarsWhoNeverChoseAThemeIsShownThemesWithoutAds()
        {
            Start(before: () =>
            {
                PlayerPrefs.SetInt("stars", 10);
                PlayerPrefs.SetInt("adsOn", 0);
            });
            Run("click Menu DoAction Start");
            AwaitEnd();
            // After AwaitEnd the state is already "menu", but the menu that follows a round needs
            // just over two seconds to appear.
            Run("wait 2.1");
            Assert.True(Shown("Themes") && !Shown("Main"));
            // With adsOn at 0, the round's end writes no interstitial to the console.
            Assert.DoesNotContain("interstitial", Output);

            // A second start with hintTheme set counts as a player who has chosen a theme, so the
            // same round ends on Main.
            Start(before: () => PlayerPrefs.SetInt("hintTheme", 1));
            Run("click Menu DoAction Start");
            AwaitEnd();
            Run("wait 2.1");
            Assert.True(Shown("Main") && !Shown("Themes"));
        }

        [Fact]
        public void GameControl_QuestDotsCountOnlyWhileTheQuestsThemeIsOn()
        {
            Start(bestScore: 10);
            // The quest becomes current only through the ShowQuests click, as the milestone test
            // shows.
            Run("quest accept Donut week", "click Menu DoAction ShowQuests");
            // The game moves off the quest's theme, so the good dot touched next must leave the
            // event count at 0.
            game.SetTheme(ThemeNamed("Default"));
            Run("click Menu DoAction Start");
            TouchGood();
            AwaitEnd();
            Assert.Equal(0UL, JoinedDots());
        }

        [Fact]
        public void eSocial_SignedOutNothingIsReportedOrCounted()
        {
            // Sign-in is made to fail before the scene is built, so the game starts signed out.
            Start(bestScore: 10, before: () => PlayGamesPlatform.Instance.signInSucceeds = false);
            Assert.False(eSocial.LoggedIn());
            Run("quest accept Donut week", "click Menu DoAction ShowQuests", "click Menu DoAction Start");
            TouchGood();
            AwaitEnd();
            Run("wait 1", "click Menu DoAction ShowAchievements", "click Menu DoAction ShowScores");
            // Signed out, nothing reaches the leaderboard or the achievements, and the console
            // shows them empty.
            Assert.Contains("Leaderboard YOUR_LEADERBOARD_TOP_SCORES_ID: no scores", Output);
            Assert.Contains("Achievements: \n", Output);
            Assert.Equal(0UL, JoinedDots());
        }

        [Fact]
        public void eSocial_AScoreIsReportedRoundedUp()
        {
            // 12.1 is expected to come back as 13, so any fraction rounds the score up.
            eSocial.ReportScore(12.1f, "board");
            string best = null;
            Social.LoadScores("board", scores => best = scores.Single().formattedValue);
            Assert.Equal("13", best);
        }

        [Fact]
        public void Dot_ABadDotEndsTheRoundWhenTouchedOrCrossedByALine()
        {
            QuietRound();
            // A type roll of 10 gives a bad dot.
            Dot bad = AddDot(0.73f, 10);
            Assert.Equal("bad", bad.type);
            Touch(bad);
            Assert.Equal("menu", game.state);
            Assert.Equal("touch_hit", game.deathType);

            // A new start follows, so the first round's death does not carry over.
            QuietRound();
            AddDot(0.73f, 10);
            // Linking the new dot at 2.19 draws a line from the last linked dot at -0.73, and that
            // line passes the bad dot at 0.73.
            Touch(AddDot(2.19f, 50));
            // The line grows over time, so it reaches the bad dot only after a short wait.
            Run("wait 0.3");
            Assert.Equal("menu", game.state);
            Assert.Equal("line_hit", game.deathType);
            // The line death is kept in PlayerPrefs under a key with the tracker's prefix.
            Assert.Equal(1, PlayerPrefs.GetInt("tracker_death_line", 0));
        }

        [Fact]
        public void Dot_OnlyAnUnlinkedGoodDotEndsTheRoundAtTheBottom()
        {
            QuietRound();
            Dot star = AddDot(0.73f, 22);
            Dot bad = AddDot(2.19f, 10);
            // In 2.5 seconds the unlinked star and bad dot fall past the bottom; they are switched
            // off without ending the round.
            Run("wait 2.5");
            Assert.Equal("playing", game.state);
            Assert.False(star.gameObject.activeSelf || bad.gameObject.activeSelf);

            // A good dot from roll 50 that is never touched ends the round when it reaches the
            // bottom.
            AddDot(0.73f, 50);
            AwaitEnd();
            Assert.Equal("miss", game.deathType);
        }

        [Fact]
        public void Line_ALinkDrawsALineFromTheLastDotThatGrowsToTheNext()
        {
            Start(bestScore: 10);
            Run("click Menu DoAction Start");
            Quiet();
            Dot low = AddDot(0.73f, 50);
            // The wait lets the first dot fall, so the second, placed later at the top, sits
            // straight above it.
            Run("wait 0.3");
            Dot high = AddDot(0.73f, 50);
            Touch(low);
            Touch(high);
            Line line = game.gameObject.GetComponentsInChildren<Line>().Single();
            Assert.Equal(low.transform.position, line.transform.position);
            // Both dots share x 0.73, so the line's forward axis should point straight up.
            Assert.True(Vector3.Distance(Vector3.up, line.transform.forward) < 1e-3f);
            float length = line.transform.localScale.z;
            // The line starts short and lengthens until its z scale equals the distance between
            // the two dots, to two decimals.
            Run("wait 0.5");
            Assert.True(length < line.transform.localScale.z);
            Assert.Equal(Vector3.Distance(low.transform.position, high.transform.position), line.transform.localScale.z, 2);
        }

        [Fact]
        public void Column_DotsComeFromTheTopOfTheFourColumnsAtLeastAGapApart()
        {
            Start(bestScore: 10);
            Run("click Menu DoAction Start");
            var columns = new HashSet<float>();
            for (int frame = 0; frame < 100; frame++)
            {
                // Dots near y 7 have just arrived, so their x values show which columns are
                // spawning.
                columns.UnionWith(Dots.Where(d => d.transform.position.y > 6.9f).Select(d => d.transform.position.x));
                EngineHost.Frame();
            }
            Assert.Equal(new[] { -2.19f, -0.73f, 0.73f, 2.19f }, columns.OrderBy(x => x));
            foreach (var column in Dots.GroupBy(d => d.transform.position.x))
            {
                float[] heights = column.Select(d => d.transform.position.y).OrderBy(y => y).ToArray();
                // Zip pairs each height with the next lower one, so every neighbour in a column
                // must be more than 2.3 apart.
                Assert.All(heights.Skip(1).Zip(heights), pair => Assert.True(pair.First - pair.Second > 2.3f));
            }
        }

        [Fact]
        public void Menu_AnUnknownActionOrALockedButtonChangesNothing()
        {
            Run("click Menu DoAction Nowhere");
            // An unknown action only logs a warning and leaves the main menu showing.
            Assert.Contains("Warning: No menu for: Nowhere", Output);
            Assert.True(Shown("Main"));
            // ShowScores locks the buttons, so the Themes click right after it is ignored until a
            // second has passed.
            Run("click Menu DoAction ShowScores", "click Menu DoAction Themes");
            Assert.False(Shown("Themes"));
            Run("wait 1", "click Menu DoAction Themes");
            Assert.True(Shown("Themes"));
        }

        [Fact]
        public void Theme_ALockedThemeShowsItsPriceAndPulsesOnceAffordable()
        {
            Run("click Menu DoAction Themes", "wait 0.3");
            Theme night = ThemeNamed("Night");
            // The locked Night theme shows its price of 10 while the player has no stars.
            Assert.Equal("10", night.locked.GetComponentInChildren<Text>().text);
            Assert.True(night.locked.activeSelf && !night.unlockedGO.activeSelf);
            Assert.Equal(Vector3.one, night.transform.localScale);

            game.AddStars(10);
            Run("wait 0.3");
            // Once 10 stars are added the player can afford Night, so it starts pulsing and its
            // scale leaves one; the Default theme keeps its scale.
            Assert.NotEqual(Vector3.one, night.transform.localScale);
            Assert.Equal(Vector3.one, ThemeNamed("Default").transform.localScale);
        }

        [Fact]
        public void GiftCollect_CollectedDaysAreTickedLaterOnesWaitAndBothGiftsComeBack()
        {
            // Both days are clicked on the same day, so only day 0 can be collected and day 1 has
            // to wait.
            Run("click Menu DoAction Gifts", "wait 1.1", "click Gift0 Collect", "click Gift1 Collect");
            Run("click Menu DoAction Main", "wait 1.1", "click Menu DoAction Gifts", "wait 1.1");
            GiftCollect day1 = Find<GiftCollect>("Gift1"), day2 = Find<GiftCollect>("Gift2");
            Assert.True(day1.checkmark.activeSelf && !day1.starLabel.gameObject.activeSelf);
            // A day that is not yet ready is dimmed to half alpha and does not pulse.
            Assert.Equal(0.5f, day2.GetComponent<CanvasGroup>().alpha);
            Assert.False(day2.GetComponent<Pulse>().enabled);
            Assert.Equal("DAY\n+", Find<GiftCollect>("Gift11").mainLabel.text);

            // The last gift day is moved to yesterday and the hourly gift to a second ago, both as
            // tick strings, so after a restart both gifts are ready again.
            PlayerPrefs.SetString("gift_last_day", DateTime.Now.Date.AddDays(-1).Ticks.ToString());
            PlayerPrefs.SetString("gift_hour", DateTime.Now.AddSeconds(-1).Ticks.ToString());
            Start();
            Run("click Menu DoAction Gifts", "wait 1.1");
            Assert.True(Find<GiftCollect>("Gift2").GetComponent<Pulse>().enabled);
            Assert.Equal(" FREE", Find<GiftCollect>("Gift0").mainLabel.text);
            Run("click Gift2 Collect");
            // Collecting the day-2 gift pays 20 stars.
            Assert.Equal("+20", Find<Text>("Amount").text);
        }

        [Fact]
        public void ButtonDisplay_AReadyGiftTakesTheOnlySlotEveryTime()
        {
            ButtonDisplay offers = Find<ButtonDisplay>("Offers");
            // With one slot, the ready gift must win it on each of the ten rounds of video clicks.
            offers.maxButtons = 1;
            for (int i = 0; i < 10; i++)
            {
                Run("wait 1", "click Menu DoAction VideoShow");
                Assert.Equal(new[] { "Gift" }, offers.buttons.Where(b => b.activeSelf).Select(b => b.name));
            }
        }

        [Fact]
        public void eShare_BeforeAnyRoundTheShareHasNoPicture()
        {
            Run("click GameControl Share");
            // Before any round the shared score is 0 and no screenshot exists, so the image has 0
            // bytes.
            Assert.Contains("Share: \"I just scored 0 in #jointhedots http://dots.example\" subject \"Join The Dots\" image 0 bytes", Output);
        }

        [Fact]
        public void eQuests_AMilestoneIsClaimedOnceAndOnlyForAnAcceptedQuest()
        {
            // A claim before the quest is accepted shows no reward and leaves the current quest
            // empty.
            Run("quest claim Donut week", "click Menu DoAction ShowQuests", "click Menu DoAction ShowQuests");
            Assert.False(Shown("Reward"));
            Assert.Equal("", eQuests.current);
            Run("quest accept Donut week", "click Menu DoAction ShowQuests", "quest claim Donut week", "click Menu DoAction ShowQuests");
            Assert.Equal("Donut", eQuests.current);
            // Collecting the reward adds 50 stars, and claiming the same milestone again shows
            // nothing.
            Run("click Menu DoAction Collect", "wait 1.1", "quest claim Donut week", "click Menu DoAction ShowQuests");
            Assert.False(Shown("Reward"));
            Assert.Equal("50", game.starsUI.text);
        }

        [Fact]
        public void eTracker_CountsLastAcrossStartsOnlyOnceSaved()
        {
            // An increment with save off is lost at the next start, so the count reads 0.
            eTracker.IncrInt("death_touch", 1, false);
            Start();
            Assert.Equal(0, eTracker.GetInt("death_touch", 0));
            eTracker.IncrInt("death_touch", 2, false);
            // A saving increment also writes the unsaved count of 2 made before it.
            eTracker.IncrInt("games_started", 1, true);
            Start();
            Assert.Equal(2, eTracker.GetInt("death_touch", 0));
            Assert.Equal(1, eTracker.GetInt("games_started", 0));
        }

        [Fact]
        public void eIAP_AProductTheStoreDoesNotSellFailsAndRestoreGivesBackOnlyPaidOnes()
        {
            var failed = new List<string>();
            var restored = new List<string>();
            eIAP.onStoreFailed += failed.Add;
            eIAP.onStoreRestore += restored.Add;
            // The coins product is marked paid but the store does not sell it, so Buy fails and
            // Restore returns only the doubler.
            Store.MarkPaid("com.elvonia.dots.coins");
            Store.MarkPaid(Doubler);
            eIAP.Buy("com.elvonia.dots.coins");
            eIAP.Restore();
            Assert.Equal(new[] { "com.elvonia.dots.coins" }, failed);
            Assert.Equal(new[] { Doubler }, restored);
        }

        [Fact]
        public void eAds_AVideoShownBeforeTheNetworkStartsFails()
        {
            bool failed = false;
            Start(before: () =>
            {
                eAds.onVideoFailed += () => failed = true;
                // The video is requested in the before hook, which runs before the scene is built,
                // so it fails.
                eAds.VideoShow();
            });
            Assert.True(failed);
        }

        [Fact]
        public void eRandom_AFixedSeedRepeatsAndTheClockDoesNot()
        {
            // Passing false gives a fixed seed, so two lists made after it match, and every value
            // lies between 0 and 1.75.
            eRandom.MakeRandom(false);
            List<float> first = eRandom.MakeList(0, 1.75f, 100);
            eRandom.MakeRandom(false);
            Assert.Equal(first, eRandom.MakeList(0, 1.75f, 100));
            Assert.All(first, x => Assert.InRange(x, 0, 1.75f));
            // Passing true seeds from the clock, so the list is expected to differ.
            eRandom.MakeRandom(true);
            Assert.NotEqual(first, eRandom.MakeList(0, 1.75f, 100));
        }

        [Fact]
        public void eTranslate_AnIdWithoutTextStaysItself()
        {
            Assert.Equal("Reward", eTranslate.Translate("REWARD"));
            // An id with no text is returned unchanged.
            Assert.Equal("NO_SUCH_ID", eTranslate.Translate("NO_SUCH_ID"));
        }
    }
}
