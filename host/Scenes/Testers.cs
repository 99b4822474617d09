using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scripts' debug testers on one scene: FXTester (key Z plays its effect where it was
    /// placed, X stops it), GhostHandTester (Z: the ghost hand taps, X: moves to the first
    /// target, C: warps there, V: swipes to the second target) and TestPauseScreen (the pause
    /// objects, with the music they pause, answer the double tap without a match). Z answers both.
    /// </summary>
    static class TestersScene
    {
        [Scene("Testers")]
        static void Build()
        {
            Kit.GameCamera();
            Kit.Music();
            Kit.Pause(false);
            Kit.Add<TestPauseScreen>("TestPauseScreen");

            var effect = Kit.Add<FXAnimation>("TestEffect", 0f, 2f);
            Kit.Anim(Kit.Sprite("TestEffectSprite", 0f, 0f, 1f, 1f, effect.transform).gameObject, false, Kit.Clip("TestEffect"));
            Kit.Add<FXTester>("FXTester").effect = effect;

            var hand = Kit.Add<GhostHand>("GhostHand", 0f, 0f);
            hand.normalHand = Kit.Sprite("GhostHandNormal", 0f, 0f, 0.6f, 0.6f, hand.transform);
            hand.touchHand = Kit.Sprite("GhostHandTouch", 0f, 0f, 0.6f, 0.6f, hand.transform);
            hand.a = Kit.Anim(hand.gameObject, false, Kit.Clip("GhostHandFloating", 1f, WrapMode.Loop), Kit.Clip("GhostHandSway", 1f, WrapMode.Loop));
            Kit.Fill(hand);
            var tester = Kit.Add<GhostHandTester>("GhostHandTester");
            tester.target = Kit.Obj("GhostHandTarget", 1.5f, -2f).transform;
            tester.target2 = Kit.Obj("GhostHandTarget2", -1.5f, 2f).transform;
        }
    }
}
