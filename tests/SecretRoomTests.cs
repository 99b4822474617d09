/*
 * These tests walk the memorial room's character with the on-screen walk buttons and press the
 * centre button at each spot. Room can set PlayerPrefs before the room loads, because the spots
 * read those values. It then clears earlier errors and waits out the 3 s intro. The tests check
 * the set 1 play records, an unlocked and a locked frame, the door, the language spot, the exit,
 * and that walking does nothing during the intro.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The memorial hall: walking to the spots and pressing the centre button.</summary>
    public class SecretRoomTests
    {
        /// <summary>
        /// The room loaded (after the setup, on a fresh data folder) and its intro over: input opens
        /// after 3 s. What the start logged before the room is not the room's.
        /// </summary>
        static Play Room(System.Action before = null)
        {
            // The setup runs after the Play starts but before the room loads, so the room sees the
            // prefs it writes.
            var play = new Play();
            if (before != null) before();
            play.Host.Load("SecretRoom");
            Engine.Errors.Clear();
            // 3.1 s passes the 3 s point after which the room takes input.
            play.Host.Wait(3.1f);
            return play;
        }

        static float CharacterX { get { return GameObject.Find("Character").transform.position.x; } }

        /// <summary>Holds the right walk button until the character is near x, lets go and lets it come to rest.</summary>
        static void WalkRightTo(Play play, float x)
        {
            // Only pointer 0 holds the button, and the character is checked each frame while it
            // walks right.
            play.Host.Down(0, GameHost.PointOf(GameObject.Find("WalkRight")));
            while (CharacterX < x - 0.6f) play.Host.Frames(1);
            // The button is released 0.6 short of x, and the 1 s wait lets the character come to
            // rest.
            play.Host.Up(0);
            play.Host.Wait(1f);
        }

        [Fact]
        public void TheSet1RecordsShowEachGamesPlayCounts()
        {
            List<GameInfo> set1 = null;
            Play play = Room(() =>
            {
                set1 = GameInfoList.Instance.GetSetInfo(1);
                for (int i = 0; i < set1.Count; i++)
                {
                    // Each game gets distinct counts, i + 1 for one player and 20 + i for two
                    // players, so a row mixed up with another would show.
                    PlayerPrefs.SetInt("1P" + set1[i].systemGameName, i + 1);
                    PlayerPrefs.SetInt("2P" + set1[i].systemGameName, 20 + i);
                }
            });
            WalkRightTo(play, SecretRoom.Records1X);
            play.Host.Tap("CenterButton");

            SRRecords records = SRRecords.Instance;
            Assert.True(records.playCountsLabel.enabled);
            // Both labels split on CRLF; the game rows start at index 2.
            string[] counts = records.playCountsLabel.text.Split("\r\n");
            string[] names = records.gameNamesLabel.text.Split("\r\n");
            for (int i = 0; i < set1.Count; i++)
            {
                // For example, the first game's row must read "001/020": both counts are padded to
                // three digits.
                Assert.Equal((i + 1).ToString("000") + "/" + (20 + i).ToString("000"), counts[2 + i]);
                Assert.Equal(set1[i].englishGameName, names[2 + i]);
            }
            Assert.Contains("Set 1", records.setHeaderLabel.text);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnUnlockedFrameShowsItsArtAndALockedOneItsHint()
        {
            // Only Art1 is set, so frame 1 is unlocked and frame 2 stays locked.
            Play play = Room(() => PlayerPrefs.SetString("Art1", "Y"));
            SRFrameTrigger frame1 = GameObject.Find("Frame1Spot").GetComponent<SRFrameTrigger>();
            SRFrameTrigger frame2 = GameObject.Find("Frame2Spot").GetComponent<SRFrameTrigger>();
            WalkRightTo(play, SecretRoom.Frame1X);
            play.Host.Tap("CenterButton");
            Assert.True(frame1.image.enabled);
            // The unlocked frame's renderer shows its art sprite; the locked one must show another
            // sprite.
            Assert.Same(frame1.srFrame.art, frame1.srFrame.GetComponent<SpriteRenderer>().sprite);

            WalkRightTo(play, SecretRoom.Frame2X);
            play.Host.Tap("CenterButton");
            UILabel message = SRMessageLabel.Instance.GetComponent<UILabel>();
            Assert.True(message.enabled);
            // The locked frame shows its English hint in the message label instead of its image.
            Assert.Equal(frame2.englishHint, message.text);
            Assert.False(frame2.image.enabled);
            Assert.NotSame(frame2.srFrame.art, frame2.srFrame.GetComponent<SpriteRenderer>().sprite);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheDoorShowsItsMessage()
        {
            Play play = Room();
            WalkRightTo(play, SecretRoom.DoorX);
            play.Host.Tap("CenterButton");
            UILabel message = SRMessageLabel.Instance.GetComponent<UILabel>();
            Assert.True(message.enabled);
            Assert.Equal(GameObject.Find("Door").GetComponent<SRDoorTrigger>().engText, message.text);
        }

        [Fact]
        public void TheLanguageSpotClearsTheChoiceAndRequestsLanguageScreen()
        {
            // LanguageSet starts as "Y", so the spot clearing it shows up as IsLanguageSet turning
            // false.
            Play play = Room(() => PlayerPrefs.SetString("LanguageSet", "Y"));
            WalkRightTo(play, SecretRoom.LanguageX);
            play.Host.Tap("CenterButton");
            // Up to 120 frames are run, stopping as soon as the language screen is requested.
            for (int i = 0; i < 120 && !Engine.LoadRequests.Contains("LanguageScreen"); i++) play.Host.Frames(1);
            Assert.Contains("LanguageScreen", Engine.LoadRequests);
            Assert.False(SettingsManager.Instance.IsLanguageSet());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WalkingIntoTheExitRequestsTitle()
        {
            Play play = Room();
            // The left button is held without ever lifting until Title is requested or 240 frames
            // have passed.
            play.Host.Down(0, GameHost.PointOf(GameObject.Find("WalkLeft")));
            for (int i = 0; i < 240 && !Engine.LoadRequests.Contains("Title"); i++) play.Host.Frames(1);
            Assert.Contains("Title", Engine.LoadRequests);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WalkButtonsDoNothingDuringTheIntro()
        {
            var play = new Play();
            play.Host.Load("SecretRoom");
            // The left walk button is pressed at once, with no wait for the intro, and must leave
            // the character at x = 0 after 2 s.
            play.Host.Down(0, GameHost.PointOf(GameObject.Find("WalkRight")));
            play.Host.Wait(2f);
            Assert.Equal(0f, CharacterX);
        }
    }
}
