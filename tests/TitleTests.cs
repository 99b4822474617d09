/*
 * Plays the app's first scenes on the host, from the splash through the language screen to the
 * title, then checks what the title's buttons do. Depending on the button, that is the URL opened,
 * the scene requested, whether the music is kept or dropped, or the setting stored.
 * TitleAfterIntro loads Title directly and waits out IntroLength so the buttons can be tapped.
 * Tests that request a following scene use AssertNoErrorsBut, which lets through only errors
 * naming that scene.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The first scenes: splash, language choice and title, through the host's scenes.</summary>
    public class TitleTests
    {
        /// <summary>Time from the title's load until its intro has brought up the logo and buttons.</summary>
        const float IntroLength = 8f;

        static Play TitleAfterIntro()
        {
            var play = new Play();
            play.Host.Load("Title");
            play.Host.Wait(IntroLength);
            return play;
        }

        /// <summary>Any error logged names that scene.</summary>
        static void AssertNoErrorsBut(string scene)
        {
            // Every logged error must contain the scene name in single quotes. An empty error list
            // passes as well.
            Assert.All(Engine.Errors, e => Assert.Contains("'" + scene + "'", e));
        }

        [Fact]
        public void FirstStartChoosingThaiStoresItAndShowsTheTitleInThai()
        {
            var play = new Play();
            // ClipLength plus a small margin lets the splash finish and the next scene load.
            play.Host.Wait(SplashScene.ClipLength + 0.1f);
            Assert.Equal("LanguageScreen", Application.loadedLevelName);
            play.Host.Wait(0.7f);
            Assert.True(play.Host.Tap("Thai"));
            play.Host.Wait(0.8f);

            // A first start requests exactly these three scenes in this order.
            Assert.Equal(new[] { "Splash", "LanguageScreen", "Title" }, Engine.LoadRequests);
            Assert.Equal("TH", PlayerPrefs.GetString("Language", ""));
            Assert.Equal("Y", PlayerPrefs.GetString("LanguageSet", ""));
            // This title load keeps its intro, so the camera starts away from the 0 position seen
            // when the intro is skipped.
            Assert.False(SceneTransitionManager.titleWithoutIntro);
            Assert.Equal(4.335047f, Camera.main.transform.localPosition.y, 3);
            play.Host.Wait(IntroLength);
            Assert.Equal(TitleScene.TouchToStartThai, GameHost.Named("TouchToStartLabel").GetComponent<UILabel>().text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASecondStartSkipsTheLanguageChoice()
        {
            var play = new Play();
            // Only LanguageSet is stored before the restart. The request list matches the first
            // start's, and the loaded scene after the splash is Title.
            SettingsManager.Instance.SetLanguageSet(true);
            play = play.Restart();
            play.Host.Wait(SplashScene.ClipLength + 0.1f);
            Assert.Equal("Title", Application.loadedLevelName);
            Assert.Equal(new[] { "Splash", "LanguageScreen", "Title" }, Engine.LoadRequests);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TouchToStartKeepsTheMusicAndRequestsModeSelect()
        {
            var play = TitleAfterIntro();
            Assert.True(play.Host.Tap("TouchToStart"));
            play.Host.Wait(0.9f);
            Assert.Equal("ModeSelect", Engine.LoadRequests.Last());
            // A persistent MusicPlayer with its source still playing shows the title music carries
            // into ModeSelect.
            Assert.True(MusicPlayer.Instance.dontDestroyed);
            Assert.True(MusicPlayer.Instance.audio.isPlaying);
            AssertNoErrorsBut("ModeSelect");
        }

        [Fact]
        public void TheReviewPromptAfterThreeMatchesOpensTheStoreAndIsRecorded()
        {
            var play = new Play();
            // Three plays meet the count above two that ShowReviewPanel needs. The extra 0.6 s
            // lets the prompt appear after the intro.
            for (int i = 0; i < 3; i++) SettingsManager.Instance.AddGameplayCount();
            play.Host.Load("Title");
            play.Host.Wait(IntroLength + 0.6f);
            Assert.True(play.Host.Tap("PleaseReview"));
            play.Host.Wait(0.6f);
            // The store page opens at once, but HasReview turns true only later. After that the
            // prompt is hidden and no other scene is requested.
            Assert.Equal("https://play.google.com/store/apps/details?id=com.Dalrera.DuelOtters&reviewId=0", Application.LastOpenedURL);
            Assert.False(SettingsManager.Instance.HasReview());
            play.Host.Wait(3f);
            Assert.True(SettingsManager.Instance.HasReview());
            Assert.False(TitleLogic.Instance.pleaseReview.activeSelf);
            Assert.Equal("Title", Engine.LoadRequests.Last());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NoReviewPromptBeforeThreeMatches()
        {
            // A fresh Play has a play count of 0, so the title shows TouchToStart without the
            // prompt.
            var play = TitleAfterIntro();
            play.Host.Wait(1f);
            Assert.NotNull(GameObject.Find("TouchToStart"));
            Assert.False(TitleLogic.Instance.pleaseReview.activeSelf);
        }

        [Fact]
        public void TheFacebookButtonOpensTheAppPageThenTheWebPage()
        {
            var play = TitleAfterIntro();
            Assert.True(play.Host.Tap("FacebookButton"));
            play.Host.Wait(0.6f);
            // The app link opens first. A second later, with the app not taking over, the web
            // address is opened.
            Assert.Equal("fb://page/YOUR_FACEBOOK_PAGE_ID", Application.LastOpenedURL);
            play.Host.Wait(1f);
            Assert.Equal("https://www.facebook.com/YOUR_FACEBOOK_PAGE_ID", Application.LastOpenedURL);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WhenTheAppTakesOverTheWebPageIsNotOpened()
        {
            var play = TitleAfterIntro();
            play.Host.Tap("FacebookButton");
            play.Host.Wait(0.6f);
            // The background broadcast after the app link cancels the web fallback, so OpenURL
            // appears only once in the log.
            Engine.Broadcast("OnApplicationPause", true);
            play.Host.Wait(1f);
            Assert.Equal(1, play.Lines.Count(l => l.StartsWith("OpenURL")));
        }

        [Fact]
        public void TheMemorialHallButtonRequestsTheSecretRoomWithoutTheMusic()
        {
            var play = TitleAfterIntro();
            MusicPlayer titleMusic = MusicPlayer.Instance;
            Assert.True(play.Host.Tap("MemorialHallButton"));
            play.Host.Wait(1.35f);
            Assert.Equal("SecretRoom", Engine.LoadRequests.Last());
            // A destroyed object compares equal to null through Unity's == operator, so this shows
            // the title's MusicPlayer was destroyed.
            Assert.True(titleMusic == null);
            AssertNoErrorsBut("SecretRoom");
        }

        [Fact]
        public void EscapeQuits()
        {
            var play = TitleAfterIntro();
            play.Host.Key(KeyCode.Escape);
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void WithoutTheIntroTheTitleIsReadyAtOnce()
        {
            var play = new Play();
            // ToTitleScreen skips the intro. Within a second the camera sits at 0, music plays,
            // TouchToStart exists and input is enabled.
            SceneTransitionManager.ToTitleScreen();
            play.Host.Wait(1f);
            Assert.Equal(0f, Camera.main.transform.localPosition.y);
            Assert.True(MusicPlayer.Instance.audio.isPlaying);
            Assert.NotNull(GameObject.Find("TouchToStart"));
            Assert.False(InputUtility.disabledInput);
            Assert.Empty(Engine.Errors);
        }
    }
}
