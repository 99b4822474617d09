/*
 * Checks InputUtility's touch queries against a scene built by hand: a main camera ten units
 * behind the origin and a 2 × 1 placeholder sprite at (1, −3). Fingers are placed either at a
 * world point through GameHost.ToScreen or at a raw screen point. Each Engine.Frame makes the new
 * touch state visible. The tests cover a touch's states over the sprite, touches outside it or
 * while input is disabled, splitting the screen into parts, and converting screen points to world
 * points.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>InputUtility's touch queries, which every button and game reads.</summary>
    public class InputTests
    {
        static SpriteRenderer SceneWithSprite()
        {
            // Created before the scene is built; the instance itself is not kept.
            new Play();
            SpriteRenderer sprite = null;
            Engine.Build(() =>
            {
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
                cam.transform.position = new Vector3(0f, 0f, -10f);
                sprite = new GameObject("Button").AddComponent<SpriteRenderer>();
                sprite.sprite = Sprite.Placeholder("Button", 2f, 1f);
                sprite.transform.position = new Vector3(1f, -3f, 0f);
            });
            return sprite;
        }

        [Fact]
        public void ATouchOverASpriteBeginsHoldsAndReleases()
        {
            SpriteRenderer sprite = SceneWithSprite();
            // Half a unit right of and 0.2 below the sprite's centre, which is inside it.
            Input.FingerDown(0, GameHost.ToScreen(new Vector3(1.5f, -3.2f, 0f)));
            Engine.Frame();
            Assert.Equal(TouchState.Begin, InputUtility.GetTouchStateInSprite(sprite));
            // Two queries in the same frame return Begin and then Press, so only the first read of
            // a new touch reports its beginning.
            Assert.Equal(TouchState.Press, InputUtility.GetTouchStateInSprite(sprite));
            Engine.Frame();
            // On the next frame, the finger that is still down reads Hold.
            Assert.Equal(TouchState.Hold, InputUtility.GetTouchStateInSprite(sprite));
            Input.FingerUp(0);
            Engine.Frame();
            Assert.Equal(TouchState.Release, InputUtility.GetTouchStateInSprite(sprite));
        }

        [Fact]
        public void ATouchOutsideOrDisabledInputIsNoPress()
        {
            SpriteRenderer sprite = SceneWithSprite();
            // Two units left of the sprite's centre, outside it, which reads as Release.
            Input.FingerDown(0, GameHost.ToScreen(new Vector3(-1f, -3f, 0f)));
            Engine.Frame();
            Assert.Equal(TouchState.Release, InputUtility.GetTouchStateInSprite(sprite));
            Input.FingerDown(1, GameHost.ToScreen(new Vector3(1f, -3f, 0f)));
            InputUtility.DisableInput();
            Engine.Frame();
            // Disabled overrides finger 1's press over the sprite; input is turned back on
            // afterwards.
            Assert.Equal(TouchState.Disabled, InputUtility.GetTouchStateInSprite(sprite));
            InputUtility.EnableInput();
        }

        [Fact]
        public void ScreenPartsSplitTheWidthAndTheHalves()
        {
            SceneWithSprite();
            // On the 720 × 1280 screen, x 600 is right of the 360 midline and y 1000 is above 640.
            Input.FingerDown(0, new Vector2(600f, 1000f));
            Engine.Frame();
            // Part 2 of 2 across, counted from 1, matches only when the flag is true; part 1, part
            // 0 and the call without the flag do not match.
            Assert.True(InputUtility.IsTouchedScreenPartHorizontal(2, 2, true));
            Assert.False(InputUtility.IsTouchedScreenPartHorizontal(1, 2, true));
            Assert.False(InputUtility.IsTouchedScreenPartHorizontal(2, 2));
            Assert.False(InputUtility.IsTouchedScreenPartHorizontal(0, 2, true));
        }

        [Fact]
        public void ScreenPointsTurnIntoWorldPointsThroughTheCamera()
        {
            SceneWithSprite();
            // z 10 is the camera's distance to the sprite's plane; the top-right corner maps to y
            // 5 and to x 5 × 720 ÷ 1280 = 2.8125.
            Vector3 world = InputUtility.ConvertScreenToWorldPoint(new Vector3(720f, 1280f, 10f));
            Assert.Equal(2.8125f, world.x, 3);
            Assert.Equal(5f, world.y, 3);
            // The screen centre lands on the world origin under the camera.
            Vector3 centre = InputUtility.ConvertScreenToWorldPoint(new Vector3(360f, 640f, 10f));
            Assert.Equal(0f, centre.x, 3);
            Assert.Equal(0f, centre.y, 3);
        }
    }
}
