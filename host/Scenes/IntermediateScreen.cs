using UnityEngine;

namespace Host
{
    /// <summary>
    /// The two-player lesson (how to hold the phone, then the pause hint): every piece a P1/P2
    /// pair (lower, upper) but the phone in the middle. The pieces wait inactive until the lesson
    /// shows them; a tap anywhere skips and then leaves. The match began in the mode select
    /// destroyed the music, so the scene holds its own.
    /// </summary>
    static class IntermediateScreenScene
    {
        [Scene("IntermediateScreen")]
        static void Build()
        {
            Kit.GameCamera();
            Kit.Music();

            var screen = Kit.Add<IntermediateScreen>("IntermediateScreen");
            Transform t = screen.transform;
            screen.howToHold = Pair("HowToHold", 3f, t, Kit.Clip("HowToHold", 1.5f));
            screen.phoneSpinIn = Piece("PhoneSpinIn", 0f, t, Kit.Clip("PhoneSpinIn", 1f), Kit.Clip("FadeOut", 0.5f));
            screen.phoneBurst = Piece("PhoneBurst", 0f, t, Kit.Clip("PhoneBurst", 0.5f), Kit.Clip("PhoneBlink", 1f, WrapMode.Loop), Kit.Clip("FadeOut", 0.5f));
            screen.phoneBurst.gameObject.SetActive(true);
            screen.handsUp = Pair("HandsUp", 2f, t, Kit.Clip("HandsUp", 0.5f), Kit.Clip("FadeOutHand", 0.5f));
            screen.howToHold2 = Pair("HowToHold2", 4f, t, Kit.Clip("HowToHold2", 0.5f));
            screen.howToPauses = Pair("HowToPause", 3f, t, Kit.Clip("HowToPause", 0.5f));
            screen.pausePulses = Pair("PausePulse", 4.5f, t, Kit.Clip("PausePulse", 0.8833f, WrapMode.Loop));
            screen.pauseTeach = Kit.Obj("PauseTeach", 0f, 0f, t);
            screen.pauseTeach.SetActive(false);
            screen.pauseTeachPulse = new[] { Kit.Obj("PauseTeachPulse0", 0f, -4.5f, t), Kit.Obj("PauseTeachPulse1", 0f, 4.5f, t) };
            foreach (GameObject g in screen.pauseTeachPulse) g.SetActive(false);
        }

        /// <summary>P1's piece at -y and P2's at y, both inactive.</summary>
        static Animation[] Pair(string name, float y, Transform parent, params AnimationClip[] clips)
        {
            return new[] { Piece(name + "Below", -y, parent, clips), Piece(name + "Above", y, parent, clips) };
        }

        static Animation Piece(string name, float y, Transform parent, params AnimationClip[] clips)
        {
            Animation a = Kit.Anim(Kit.Sprite(name, 0f, y, 1f, 1f, parent).gameObject, false, clips);
            a.gameObject.SetActive(false);
            return a;
        }
    }
}
