/*
 * Checks that SettingsManager's choices survive a simulated restart through PlayerPrefs. It also
 * checks that any language other than Thai is stored and read back as English, and when the review
 * panel becomes due.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void StoredChoicesSurviveARestart()
        {
            var play = new Play();
            SettingsManager settings = SettingsManager.Instance;
            settings.SetLanguage(LanguageOption.Thai);
            settings.SetLanguageSet(true);
            settings.SetReview(true);
            settings.SetLikeFacebook(true);
            settings.UnlockArtwork(2);
            settings.AddGameplayCount();
            settings.AddGameplayCount();

            // Restart drops in-memory state, so Instance is fetched again. Each assertion after it
            // shows a value was read back from storage rather than kept.
            play.Restart();
            settings = SettingsManager.Instance;
            Assert.Equal(LanguageOption.Thai, SettingsManager.language);
            Assert.Equal("TH", PlayerPrefs.GetString("Language", ""));
            Assert.True(settings.IsLanguageSet());
            Assert.True(settings.HasReview());
            Assert.True(settings.HasLikeFacebook());
            Assert.True(settings.IsArtworkUnlocked(2));
            // Only artwork 2 was unlocked, so artwork 1 staying locked shows unlocks are kept per
            // index, not as one flag.
            Assert.False(settings.IsArtworkUnlocked(1));
            Assert.Equal(2, settings.GetGameplayCount());
        }

        [Fact]
        public void AnyLanguageButThaiIsStoredAsEnglish()
        {
            new Play();
            SettingsManager.Instance.SetLanguage(LanguageOption.Japanese);
            Assert.Equal("EN", PlayerPrefs.GetString("Language", ""));
            Assert.Equal(LanguageOption.English, SettingsManager.language);
        }

        [Fact]
        public void ReviewPanelOnlyAfterMoreThanTwoGamesWithoutAReview()
        {
            new Play();
            SettingsManager settings = SettingsManager.Instance;
            settings.AddGameplayCount();
            settings.AddGameplayCount();
            // Two plays keep the panel hidden and a third shows it. The rule is a count above two
            // with no review recorded, and recording a review hides it again.
            Assert.False(settings.ShowReviewPanel());
            settings.AddGameplayCount();
            Assert.True(settings.ShowReviewPanel());
            settings.SetReview(true);
            Assert.False(settings.ShowReviewPanel());
        }
    }
}
