/*
 * Exercises the game end to end through the inherited Play helpers. The tests drive the scene with
 * text commands given to Run (clicks on named objects and methods, waits in seconds, back, quest
 * actions), with touches on dots, and with direct calls on the game. They then check the visible
 * UI, game fields, PlayerPrefs and the lines collected in Output. Start is called again inside
 * several tests to show what survives a restart. Store.MarkPaid decides which products count as
 * paid before the buy or restore commands run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Billing;
using IndieYP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DotsTests
{
    /// <summary>One test for each job of the game, through the example's scene and commands.</summary>
    public class JobTests : Play
    {
        [Fact]
        public void StartFillsTheGameAndASecondStartContinuesTheFirst()
        {
            // Right after the setup start only Main and Overlay show, with four columns and five
            // pooled particle objects. The 20 dots are counted with inactive ones included, the 20
            // lines without.
            Assert.True(Shown("Main") && Shown("Overlay") && !Shown("Game") && !Shown("Themes"));
            Assert.Equal(4, game.gameObject.GetComponentsInChildren<Column>().Length);
            Assert.Equal(20, game.gameObject.GetComponentsInChildren<Dot>(true).Length);
            Assert.Equal(20, game.gameObject.GetComponentsInChildren<Line>(true).Length);
            Assert.Equal(5, game.transform.Cast<Transform>().Count(t => t.name == "Particles(Clone)"));
            Assert.True(eSocial.LoggedIn() && eIAP.ready && eAds.VideoIsReady());
            Assert.Equal("Default", game.currentTheme.name);

            // Stars, theme, sound and best score are each changed in a different way (direct
            // calls, a command, a PlayerPrefs write), so the second Start shows that each one is
            // read back.
            game.AddStars(30);
            game.SetTheme(ThemeNamed("Night"));
            Run("click Menu DoAction Sound");
            PlayerPrefs.SetInt("bestScore", 12);
            Start();

            Assert.Equal("30", game.starsUI.text);
            Assert.Equal("12", Best);
            Assert.Equal("Night", game.currentTheme.name);
            Assert.Equal(ThemeNamed("Night").music, game.music.clip);
            Assert.False(game.soundOn);
            // Sound off must show as a global listener volume of 0, not only as the soundOn flag.
            Assert.Equal(0, AudioListener.volume);
        }

        [Fact]
        public void TouchedGoodDotsScoreAndLinkWhileTheyFallEverFaster()
        {
            Start(bestScore: 10);
            Run("click Menu DoAction Start", "wait 1.2");
            Assert.True(Shown("Game"));
            Assert.Equal("playing", game.state);
            // After 1.2 s with a best score of 10 the speed is already above 1.8. The tutorial
            // test, without a best score, stays at 0.5.
            Assert.True(game.speed > 1.8f);

            Dot first = TouchGood();
            Assert.Equal("1", game.scoreUI.text);
            // The touched dot's collider is switched off, which is why touching it again below
            // leaves the score at 1.
            Assert.False(first.visibleObject.GetComponent<SphereCollider>().enabled);
            Transform particle = game.transform.Cast<Transform>().First(t => t.name == "Particles(Clone)");
            // The particle burst sits 8 units nearer in z than the dot, within 0.2, and emits at a
            // rate of 50.
            Assert.True(Vector3.Distance(particle.position, first.transform.position + new Vector3(0, 0, -8)) < 0.2f);
            Assert.Equal(50, particle.GetComponent<ParticleSystem>().emission.rate.constantMax);
            Touch(first);
            Assert.Equal("1", game.scoreUI.text);

            Dot second = TouchGood();
            Assert.Equal("2", game.scoreUI.text);
            // The second good dot becomes the first dot's only connection, drawn by the one active
            // line.
            Assert.Equal(new[] { second }, first.connections);
            Assert.Single(game.gameObject.GetComponentsInChildren<Line>());
        }

        [Fact]
        public void TheTutorialHandLeadsThreeTouchesThenTheRoundSpeedsUp()
        {
            Run("click Menu DoAction Start");
            Assert.Equal(0.5f, game.speed);
            GameObject hand = GameObject.Find("Hand");
            Dot first = Await(d => d.type == "good");
            // wait 0 runs a frame, so the hand can move onto the awaited good dot before it is
            // checked.
            Run("wait 0");
            Assert.True(hand.GetComponent<Hand>().hand.activeSelf);
            Assert.Equal(first.transform.position, hand.transform.position);

            Quiet();
            Touch(first);
            Touch(AddDot(first.transform.position.x, 50));
            // Two touches do not end the tutorial: the speed stays 0.5 until the third touch hides
            // the hand and starts the music, and it only rises after the next frame.
            Assert.Equal(0.5f, game.speed);
            Touch(AddDot(first.transform.position.x, 50));
            Assert.False(hand.GetComponent<Hand>().hand.activeSelf);
            Assert.True(game.music.isPlaying);
            EngineHost.Frame();
            Assert.True(game.speed > 0.5f);
        }

        [Fact]
        public void AMissedDotEndsTheRoundAndItIsKeptAndReported()
        {
            Start(bestScore: 10);
            Run("click Menu DoAction Start");
            Dot touched = TouchGood();
            // One dot is touched, so the score is 1. That is below the best of 10, so Best stays
            // 10 and the round ends by a miss.
            AwaitEnd();

            Assert.Equal("miss", game.deathType);
            Assert.Equal("10", Best);
            Assert.Equal(1, eTracker.GetInt("games_started", 0));
            Assert.Equal(1, PlayerPrefs.GetInt("tracker_dots_joined", 0));
            Assert.Equal(1, PlayerPrefs.GetInt("tracker_death_miss", 0));
            // The game-over event lists score, dots, stars, version and death in this order.
            Assert.Contains("Analytics: game_over score=1, dots=1, stars=0, version=1.0 b2, death=miss", Output);
            Run("click Menu DoAction ShowAchievements");
            // The score achievement reports the best score against 100: a best of 10 gives 10%.
            Assert.Contains("ACHIEVEMENT_SCORE_100 10%", Output);
            Assert.False(Shown("Main"));
            Assert.DoesNotContain("interstitial", Output);

            // Main and the interstitial only come back after about two seconds, not at once.
            Run("wait 2.1");
            Assert.True(Shown("Main"));
            Assert.Contains("Ad: interstitial shown", Output);
        }

        [Fact]
        public void ALockedThemeCostsItsPriceAndIsAppliedAndKept()
        {
            Run("click Menu DoAction Themes", "wait 0.1", "click Night SetTheme");
            Assert.Equal("Default", game.currentTheme.name);

            // 15 stars minus the Night price leaves 5, so Night costs 10. The first click above,
            // with 0 stars, changed nothing.
            game.AddStars(15);
            Run("click Night SetTheme");
            Theme night = ThemeNamed("Night");
            Assert.Equal("Night", game.currentTheme.name);
            Assert.Equal("5", game.starsUI.text);
            Assert.Equal(1, PlayerPrefs.GetInt("theme_Night", 0));
            Assert.Equal(night.music, game.music.clip);
            // Applying a theme recolours the title, the backdrop mesh, vertex 1 (top-left) of the
            // UI background, and the collect sound.
            Assert.Equal(night.dotColor, Find<Text>("Title").color);
            Assert.Equal(night.gradientColor, Find<MeshFilter>("Backdrop").mesh.colors[0]);
            Assert.Equal(night.backColor, Find<Image>("UIBackground").vertexColors[1]);
            Assert.Equal(night.dotCollect, game.dotCollect);

            // Switching away and back must not charge again, since theme_Night is kept as 1.
            Run("click Menu DoAction Themes", "click Default SetTheme", "click Menu DoAction Themes", "click Night SetTheme");
            Assert.Equal("Night", game.currentTheme.name);
            Assert.Equal("5", game.starsUI.text);
        }

        [Fact]
        public void SoundTurnsOffAndStaysOffAcrossStarts()
        {
            // UpdateSprite is clicked after each toggle so the button image follows the new state.
            Run("click Menu DoAction Sound", "click SoundButton UpdateSprite");
            Assert.Equal(0, AudioListener.volume);
            Sound button = Find<Sound>("SoundButton");
            Assert.Equal(button.off, button.soundImage.sprite);

            Start();
            // The sprite is checked 0.2 s after the restart, and must still show sound off.
            Run("wait 0.2");
            button = Find<Sound>("SoundButton");
            Assert.Equal(button.off, button.soundImage.sprite);
            Run("click Menu DoAction Sound", "click SoundButton UpdateSprite");
            Assert.Equal(1, AudioListener.volume);
            Assert.Equal(button.on, button.soundImage.sprite);
        }

        [Fact]
        public void AWatchedVideoRewardsStarsOnCollect()
        {
            // A finished video opens Reward with +25; the stars are added only on Collect.
            Run("click Menu DoAction VideoShow");
            Assert.True(Shown("Reward"));
            Assert.Equal("+25", Find<Text>("Amount").text);
            Run("click Menu DoAction Collect");
            Assert.Equal("25", game.starsUI.text);
            Run("wait 1.1");
            Assert.True(Shown("Main") && !Shown("Reward"));
        }

        [Fact]
        public void ReadyGiftsRewardOnceAndTheBadgeCountsThem()
        {
            // The badge counts two gifts ready at start.
            Run("wait 0.2");
            Assert.Equal("2", Find<Text>("Badge").text);
            Run("click Menu DoAction Gifts", "wait 1.1");
            Assert.Equal(" FREE", Find<GiftCollect>("Gift0").mainLabel.text);
            Run("click Gift0 Collect");
            Assert.Equal("+10", Find<Text>("Amount").text);
            Run("click Menu DoAction Collect", "wait 1.1", "click Menu DoAction Gifts", "wait 1.1");

            // A gift collected a moment ago gives no reward. Its label becomes a countdown
            // matching 59 or 60, a colon and two digits.
            Run("click Gift0 Collect");
            Assert.False(Shown("Reward"));
            Assert.Matches(new Regex(@"^(59|60):\d\d$"), Find<GiftCollect>("Gift0").mainLabel.text);
            // Gift2 is not ready, so no reward opens either.
            Run("click Gift2 Collect");
            Assert.False(Shown("Reward"));
            Run("click Gift1 Collect", "click Menu DoAction Collect");
            // 10 from Gift0 plus Gift1's reward make 25, so Gift1 gives 15, and no gift is left
            // ready.
            Assert.Equal("25", game.starsUI.text);
            Assert.Equal(0, eGift.BonusesReady());
        }

        [Fact]
        public void OnlyAPaidProductUnlocksAndIsKept()
        {
            ButtonDisplay offers = Find<ButtonDisplay>("Offers");
            // Before anything is marked paid, buying and restoring change nothing.
            Run("click Menu DoAction NoAds", "click Menu DoAction Doubler", "click Menu DoAction Restore");
            Assert.True(game.adsOn && !game.starDoubler);

            Store.MarkPaid("com.elvonia.dots.removeads");
            Run("click Menu DoAction NoAds");
            Assert.False(game.adsOn);
            // Once ads are removed, the NoAds offer is hidden both in the Offers list and in the
            // Chooser.
            Assert.False(offers.buttons.Single(b => b.name == "NoAds").activeSelf);
            Assert.False(Find<ButtonChooser>("Chooser").noAdsGO.activeSelf);
            Store.MarkPaid("com.elvonia.dots.doubler");
            Run("click Menu DoAction Restore");
            Assert.True(game.starDoubler);

            // Both purchases are still in effect after a restart.
            Start();
            Assert.True(!game.adsOn && game.starDoubler);
        }

        [Fact]
        public void TheBoardAndAchievementsShowWhatTheRoundsReported()
        {
            Start(bestScore: 30);
            Run("click Menu DoAction ShowScores");
            // With no rounds played, the board has nothing to list.
            Assert.Contains("Leaderboard YOUR_LEADERBOARD_TOP_SCORES_ID: no scores", Output);
            Run("wait 1.1", "click Menu DoAction Start");
            AwaitEnd();
            Run("click Menu DoAction Start", "wait 1.1", "click Menu DoAction ShowScores");
            // No player line shows yet after the first round, while the second is running.
            Assert.DoesNotContain("player", Output);
            AwaitEnd();
            Run("wait 1", "click Menu DoAction ShowAchievements", "click Menu DoAction ShowScores");
            // The board lists the player's 30, the best score given to Start, not the score of
            // either round. The achievements show 30 of 100 as 30% and 2 games of 100 as 2%.
            Assert.Contains("Leaderboard YOUR_LEADERBOARD_TOP_SCORES_ID: player 30", Output);
            Assert.Contains("ACHIEVEMENT_SCORE_100 30%", Output);
            Assert.Contains("ACHIEVEMENT_GAMES_100 2%", Output);
        }

        [Fact]
        public void TheDonutQuestPutsOnItsThemeRewardsAndCountsDots()
        {
            // Accepting the Donut quest applies its theme, marks it unlocked and costs no stars.
            Run("quest accept Donut week", "click Menu DoAction ShowQuests");
            Assert.Equal("Donut", game.currentTheme.name);
            Assert.Equal("0", game.starsUI.text);
            Run("click Menu DoAction Themes", "wait 0.1");
            Assert.True(ThemeNamed("Donut").unlockedGO.activeSelf);

            // Claiming the quest opens Reward with +50.
            Run("quest claim Donut week", "click Menu DoAction ShowQuests");
            Assert.True(Shown("Reward"));
            Assert.Equal("+50", Find<Text>("Amount").text);

            Run("wait 1.1", "click Menu DoAction Start");
            TouchGood();
            TouchGood();
            AwaitEnd();
            // In a round without the doubler, dots joined grows by exactly the score.
            Assert.Equal((ulong)game.score, JoinedDots());

            // With the doubler, a linked star still takes one point off the dots joined.
            ulong joined = JoinedDots();
            Store.MarkPaid("com.elvonia.dots.doubler");
            Run("wait 2.1", "click Menu DoAction Doubler", "click Menu DoAction Start");
            Quiet();
            // The four added dots sit 1.46 apart along x, from -2.19 to 2.19.
            Touch(AddDot(-2.19f, 50));
            Touch(AddDot(-0.73f, 50));
            Touch(AddDot(0.73f, 22));
            Touch(AddDot(2.19f, 10));
            Assert.Equal("+2", game.starsRoundUI.text);
            Assert.Equal(joined + 2, JoinedDots());
        }

        [Fact]
        public void BackGoesToMainAndQuitsFromMainButNotDuringARound()
        {
            // Back from Themes shows Main at once; Themes is only hidden after a further 1.1 s.
            Run("click Menu DoAction Themes", "back");
            Assert.True(Shown("Main"));
            Run("wait 1.1");
            Assert.False(Shown("Themes"));
            // Back during a round leaves the game playing and does not quit.
            Run("click Menu DoAction Start", "wait 1.1", "back");
            Assert.Equal("playing", game.state);
            Assert.False(EngineHost.quit);

            Start();
            // After a fresh start, back on Main quits through Application.Quit, which sets
            // EngineHost.quit.
            Run("back");
            Assert.True(EngineHost.quit);
        }

        [Fact]
        public void ShareHandsOverTheScoreAndTheEndOfRoundPicture()
        {
            Start(bestScore: 10);
            Run("click Menu DoAction Start");
            TouchGood();
            AwaitEnd();
            Run("click GameControl Share");
            // The share carries the round's score of 1. The image size must be two or more digits
            // with no leading zero, so at least 10 bytes.
            Assert.Matches(new Regex("Share: \"I just scored 1 in #jointhedots http://dots.example\" subject \"Join The Dots\" image [1-9][0-9]+ bytes"), Output);
        }

        [Fact]
        public void OfferButtonsShowWhatAppliesWithinTheirCounts()
        {
            GameObject[] offers = Find<ButtonDisplay>("Offers").buttons;
            // At start exactly two offers are active, Gift among them, and RestoreIAP is hidden.
            Assert.True(offers.Single(b => b.name == "Gift").activeSelf);
            Assert.Equal(2, offers.Count(b => b.activeSelf));
            Assert.False(offers.Single(b => b.name == "RestoreIAP").activeSelf);
            ButtonChooser chooser = Find<ButtonChooser>("Chooser");
            // The Chooser shows exactly one child, and it is not the sound button.
            Assert.Single(chooser.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
            Assert.False(chooser.soundGO.activeSelf);
            Run("click Menu DoAction Themes", "wait 0.1");
            ButtonChooserTheme theme = Find<ButtonChooserTheme>("ThemeOffers");
            Assert.True(theme.noAdsGO.activeSelf && theme.doublerGO.activeSelf && !theme.restoreGO.activeSelf);

            Store.MarkPaid("com.elvonia.dots.removeads");
            Store.MarkPaid("com.elvonia.dots.doubler");
            Run("click Menu DoAction Restore", "click Menu DoAction Main", "wait 1.1", "click Menu DoAction Themes");
            Assert.False(theme.noAdsGO.activeSelf || theme.doublerGO.activeSelf);
            // Ten video rewards in a row never bring back the NoAds or Doubler choices once both
            // are owned.
            for (int i = 0; i < 10; i++)
            {
                Run("click Menu DoAction VideoShow");
                Assert.False(chooser.noAdsGO.activeSelf || chooser.doublerGO.activeSelf);
            }
        }

        [Fact]
        public void TheLooksDoWhatTheirCodeSays()
        {
            Text title = Find<Text>("Title");
            Assert.Equal("Join The Dots", title.text);
            Assert.Equal("Arial", title.font.name);
            Theme theme = ThemeNamed("Default");
            Assert.Equal(theme.dotColor, title.color);
            // The backdrop's four vertex colours alternate between gradientColor and backColor.
            Assert.Equal(new[] { theme.gradientColor, theme.backColor, theme.gradientColor, theme.backColor }, Find<MeshFilter>("Backdrop").mesh.colors);
            Color[] gradient = Find<Image>("UIBackground").vertexColors;
            // Vertex 0 is the bottom-left and vertex 2 the top-right corner, so the gradient
            // colour sits at the bottom and the back colour at the top.
            Assert.Equal(theme.gradientColor, gradient[0]);
            Assert.Equal(theme.backColor, gradient[2]);

            Transform social = GameObject.Find("Twitter").transform;
            Vector3 scale = GameObject.Find("Gift").transform.localScale;
            Quaternion spin = GameObject.Find("Cube").transform.rotation;
            Assert.Equal(Vector3.zero, social.localPosition);
            Run("click Menu DoAction Themes", "wait 0.1");
            // While Themes is open, Main is not interactable and is faded below 0.9 alpha.
            Assert.False(Find<CanvasGroup>("Main").interactable);
            Assert.True(Find<CanvasGroup>("Themes").interactable);
            Assert.True(Find<CanvasGroup>("Main").alpha < 0.9f);
            // After 3.5 s back on Main it is fully opaque again. The social button has moved more
            // than 100 up, and the gift's scale and the cube's rotation have changed.
            Run("wait 1", "click Menu DoAction Main", "wait 3.5", "click Rate PlayIt");
            Assert.False(Shown("Themes"));
            Assert.True(Find<CanvasGroup>("Main").alpha > 0.99f);
            Assert.True(social.localPosition.y > 100);
            Assert.NotEqual(scale, GameObject.Find("Gift").transform.localScale);
            Assert.NotEqual(spin.w, GameObject.Find("Cube").transform.rotation.w);

            // The cube spins in place, wherever its parent stands.
            Transform cube = GameObject.Find("Cube").transform;
            cube.parent.position = new Vector3(3, 2, 0);
            Run("wait 1");
            Assert.True(Vector3.Distance(new Vector3(3, 2, 0), cube.position) < 0.001f);
        }

        [Fact]
        public void TheShareSampleCapturesLoadsAndPosts()
        {
            Run("click Example takeCapture");
            // A capture is shown as the texture of the ScreenshotView material.
            Assert.IsType<Texture2D>(Find<Renderer>("ScreenshotView").material.mainTexture);
            // Loading test.png from the app data path shares it as a 69-byte image.
            Run("click Example loadFromFile " + ActivityView.AppDataPath + "/test.png");
            Assert.Contains("Share: \"Unity 3d plugin\" subject \"Unity title\" image 69 bytes", Output);
            Run("click Example loadGifFromFile " + ActivityView.AppDataPath + "/test.gif");
            Assert.Contains("Progress bar shown\nTwitter post: \"Test status\" GIF 43 bytes\nProgress bar hidden\nTwitter post result : DONE", Output);
            // A missing file ends in a printed load error rather than a share.
            Run("click Example loadFromFile missing.png");
            Assert.Contains("Error load image : Could not find file", Output);
        }

        [Fact]
        public void FacebookOpensThePage()
        {
            // The stub's Application.OpenURL prints the address, which is how Output shows the
            // page being opened.
            Run("click Menu DoAction Facebook");
            Assert.Contains("OpenURL: http://facebook.com/examplestudio", Output);
        }
    }
}
