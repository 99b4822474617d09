using UnityEngine;

namespace Host
{
    /// <summary>
    /// The mode select: P1's buttons in the lower half (one player, two players, a mode not
    /// offered, back to the title in the corner), P1's egg beside them, P2's egg in the upper
    /// half with the two-player join button. The title's music carries over (it is kept alive by
    /// the title), so the scene holds none of its own.
    /// </summary>
    static class ModeSelectScene
    {
        [Scene("ModeSelect")]
        static void Build()
        {
            Kit.GameCamera();

            // One transition for coming in and going back; it waits inactive for ModeSelect.Start.
            Animation transition = Kit.Anim(Kit.Obj("Transition"), false, Kit.Clip("TransitionIn", 0.5f), Kit.Clip("TransitionBack", 0.3f));
            transition.gameObject.SetActive(false);
            Animation crystal = Kit.Anim(Kit.Obj("Crystal", 0f, -0.5f), false, Kit.Clip("CrystalPulseUp"), Kit.Clip("CrystalPulse"));
            var crystalQueue = crystal.gameObject.AddComponent<AnimationAutoQueue>();
            crystalQueue.waitForSeconds = 0.7f;
            crystalQueue.queue = new[] { "CrystalPulseUp" };
            crystalQueue.endingLoop = "CrystalPulse";
            GameObject touchGroup = Kit.Obj("TouchGroup", 0f, 3.5f);

            SpriteRenderer one = Button("OnePlayerButton", 0f, -1.5f, 3f, 1.2f, "PlayStylePress");
            SpriteRenderer two = Button("TwoPlayerButton", 0f, -3f, 3f, 1.2f, "PlayStylePress");
            SpriteRenderer disabled = Button("DisabledButton", 0.3f, -4.3f, 2.4f, 0.8f, "DisabledPress");
            SpriteRenderer back = Button("BackToTitle", -2.2f, -4.4f, 0.8f, 0.8f, "BackPress");
            Animation[] shrinkOnOne = { Anim(two), Anim(disabled), Anim(back) };
            Animation[] shrinkOnTwo = { Anim(one), Anim(disabled), Anim(back) };

            var onePlayer = one.gameObject.AddComponent<OnePlayerButton>();
            onePlayer.push = Anim(one);
            onePlayer.pulse = crystal;
            onePlayer.others = shrinkOnOne;
            onePlayer.turnOffs = new[] { touchGroup };
            Kit.Fill(onePlayer);

            var twoPlayer = two.gameObject.AddComponent<TwoPlayerButton>();
            twoPlayer.push = Anim(two);
            twoPlayer.pulse = crystal;
            twoPlayer.others = shrinkOnTwo;
            twoPlayer.turnOffs = new[] { touchGroup };
            Kit.Fill(twoPlayer);

            var notOffered = disabled.gameObject.AddComponent<DisabledButton>();
            notOffered.pressAnimation = Anim(disabled);
            notOffered.animationName = "DisabledPress";

            var backToTitle = back.gameObject.AddComponent<BackToTitle>();
            backToTitle.buttonAnimation = Anim(back);
            backToTitle.transition = transition;

            var join = Kit.Sprite("JoinTwoPlayerButton", 0f, 2f, 3f, 1.2f).gameObject.AddComponent<JoinTwoPlayerButton>();
            Kit.Fill(join);
            join.pulse.SetActive(false);

            // Each egg's Animation hatches it (ModeSelect) and answers its taps (EasterEgg).
            EasterEgg eggBelow = Egg("EggBelow", 2f, -0.5f, false);
            EasterEgg eggAbove = Egg("EggAbove", -2f, 0.5f, true);

            var mode = Kit.Add<ModeSelect>("ModeSelect");
            mode.transition = transition;
            mode.eggBelow = eggBelow.eggAnimation;
            mode.eggAbove = eggAbove.eggAnimation;
            mode.easterBelow = eggBelow;
            mode.easterAbove = eggAbove;
            mode.touchGroup = touchGroup;
        }

        static SpriteRenderer Button(string name, float x, float y, float w, float h, string press)
        {
            SpriteRenderer sr = Kit.Sprite(name, x, y, w, h);
            Kit.Anim(sr.gameObject, false, Kit.Clip(press, 0.3f), Kit.Clip("ButtonShrink", 0.3f));
            return sr;
        }

        static Animation Anim(SpriteRenderer sr)
        {
            return sr.GetComponent<Animation>();
        }

        static EasterEgg Egg(string name, float x, float y, bool upper)
        {
            SpriteRenderer sr = Kit.Sprite(name, x, y, 0.8f, 1f);
            var egg = sr.gameObject.AddComponent<EasterEgg>();
            egg.upper = upper;
            // The egg shows whole until its spawn clip ends, then hatched.
            var shell = sr.gameObject.AddComponent<BinarySpriteChooser>();
            shell.firstSprite = sr.sprite;
            shell.secondSprite = UnityEngine.Sprite.Placeholder(name + "Hatched", 0.8f, 1f);
            AnimationClip spawn = Kit.Clip("EggSpawn", 0.4f);
            spawn.AddEvent(new AnimationEvent { time = 0.4f, functionName = "SetSecondSprite" });
            egg.eggAnimation = Kit.Anim(sr.gameObject, false, spawn, Kit.Clip("EasterEgg", 0.3f));
            return egg;
        }
    }
}
