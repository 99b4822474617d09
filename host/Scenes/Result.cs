/*
 * Builds the result scene in one pass: the shared game camera, pause and music first, then a
 * ResultScreen root with two side containers, one upright for P1 and one turned 180° for P2, so
 * each piece is placed once in local coordinates and its parent mirrors it. Small helpers hand
 * back pieces already hidden, switched off or dimmed, so the screen starts dark and empty. The
 * TieBreaker is built and filled before ResultScreen's own Kit.Fill, which runs only after every
 * field of the screen is set.
 */
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The round's result screen: ResultScreen with its texts, score labels, match-point slots,
    /// shadows, furniture and black bars (P1's side below, P2's above, turned 180°), the
    /// TieBreaker with its two sprites and roulette clip, the DiscoBall, the game camera, the
    /// music and the pause objects.
    /// </summary>
    static class ResultScene
    {
        [Scene("Result")]
        static void Build()
        {
            Kit.GameCamera();
            Kit.Pause(false);
            Kit.Music();

            var root = Kit.Obj("ResultScreen");
            Transform below = Kit.Obj("Below", 0f, 0f, root.transform).transform;
            Transform above = Kit.Obj("Above", 0f, 0f, root.transform).transform;
            // The 180° turn maps a child's local (x, y) to world (-x, -y), so the same local y
            // -2.5 puts P1's text at world y -2.5 and P2's at +2.5, facing P2.
            above.localRotation = Quaternion.Euler(0f, 0f, 180f);

            var screen = root.AddComponent<ResultScreen>();
            screen.black = Kit.Sprite("Black", 0f, 0f, 6f, 10f, root.transform);
            screen.black.color = Color.black;
            screen.resultTextBelow = Kit.Obj("ResultTextBelow", 0f, -2.5f, below);
            screen.resultTextAbove = Kit.Obj("ResultTextAbove", 0f, -2.5f, above);
            // With n 3, Hidden names the objects AnimatingBelow0 to AnimatingBelow2; with n 1 it
            // keeps the bare name, and [0] takes that single object.
            screen.animatingBelow = Hidden("AnimatingBelow", 3, below);
            screen.animatingAbove = Hidden("AnimatingAbove", 3, above);
            screen.winLightBelow = Hidden("WinLightBelow", 1, below)[0];
            screen.winLightAbove = Hidden("WinLightAbove", 1, above)[0];
            screen.youBelow = Hidden("YouBelow", 1, below)[0];
            screen.youAbove = Hidden("YouAbove", 1, above)[0];

            // Each player's score on their own side and mirrored on the other's: p1Scores[0] and
            // p2Scores[1] show P1's score, p1Scores[1] and p2Scores[0] P2's.
            screen.p1Scores = new[] { Label("P1ScoreBelow", -1f, -1.5f, below), Label("P2ScoreBelow", 1f, -1.5f, below) };
            // Under the turn, P2ScoreAbove at local (-1, -1.5) sits at world (1, 1.5), which is
            // the left side as P2 sees it.
            screen.p2Scores = new[] { Label("P2ScoreAbove", -1f, -1.5f, above), Label("P1ScoreAbove", 1f, -1.5f, above) };

            screen.winnerTextBelow = Off(Kit.Sprite("WinnerTextBelow", 0f, -3f, 3f, 1f, below));
            screen.loserTextBelow = Off(Kit.Sprite("LoserTextBelow", 0f, -3f, 3f, 1f, below));
            screen.winnerTextAbove = Off(Kit.Sprite("WinnerTextAbove", 0f, -3f, 3f, 1f, above));
            screen.loserTextAbove = Off(Kit.Sprite("LoserTextAbove", 0f, -3f, 3f, 1f, above));

            screen.p1MatchScores = MatchPoints("P1MatchScore", below);
            screen.p2MatchScores = MatchPoints("P2MatchScore", above);

            screen.normalShadowBelow = Kit.Many<SpriteRenderer>("NormalShadowBelow", 2, below);
            screen.normalShadowAbove = Kit.Many<SpriteRenderer>("NormalShadowAbove", 2, above);
            // Select(Off) switches each renderer off and passes the same renderer through, so the
            // long shadows start hidden while the normal shadows stay visible.
            screen.longShadowBelow = Kit.Many<SpriteRenderer>("LongShadowBelow", 2, below).Select(Off).ToArray();
            screen.longShadowAbove = Kit.Many<SpriteRenderer>("LongShadowAbove", 2, above).Select(Off).ToArray();
            // Furniture and floor start at the Dim colour; furnitureLit and floorLit hold their
            // lit colours next to them.
            screen.furnitureBelow = Kit.Many<SpriteRenderer>("FurnitureBelow", 2, below).Select(Dim).ToArray();
            screen.furnitureAbove = Kit.Many<SpriteRenderer>("FurnitureAbove", 2, above).Select(Dim).ToArray();
            screen.floorBelow = Kit.Many<SpriteRenderer>("FloorBelow", 1, below).Select(Dim).ToArray();
            screen.floorAbove = Kit.Many<SpriteRenderer>("FloorAbove", 1, above).Select(Dim).ToArray();
            screen.furnitureLit = Color.white;
            screen.floorLit = new Color(1f, 0.95f, 0.8f, 1f);

            screen.blackBarBelow = Kit.Anim(Kit.Obj("BlackBarBelow", 0f, -4.5f, below), false, Kit.Clip("BlackBar"));
            screen.blackBarAbove = Kit.Anim(Kit.Obj("BlackBarAbove", 0f, -4.5f, above), false, Kit.Clip("BlackBar"));

            // The tie-break is assigned before Kit.Fill(screen), so the screen's fill step sees it
            // already set.
            screen.tieBreaker = BuildTieBreaker(root.transform);
            Kit.Fill(screen);

            Kit.DiscoBall(0f, 4.2f);
        }

        /// <summary>
        /// The tie-break: two sprites, P1's below and P2's above, under the roulette object, whose
        /// looping clip switches them on and off in turn (P1's first); hidden until it starts.
        /// </summary>
        static TieBreaker BuildTieBreaker(Transform parent)
        {
            var tie = Kit.Add<TieBreaker>("TieBreaker", 0f, 0f, parent);
            tie.gradients = Hidden("Gradient", 2, tie.transform);
            tie.touchTexts = Hidden("TouchText", 2, tie.transform);

            var roulette = Kit.Obj("Roulette", 0f, 0f, tie.transform);
            tie.sr = new[]
            {
                Kit.Sprite("Roulette1P", 0f, -2.5f, 3f, 2f, roulette.transform),
                Kit.Sprite("Roulette2P", 0f, 2.5f, 3f, 2f, roulette.transform)
            };
            tie.sr[1].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            const float face = 0.1f;
            // The clip lasts 2 × 0.1 = 0.2 s and loops, so each sprite is on for 0.1 s in every
            // cycle.
            AnimationClip clip = Kit.Clip("Roulette", 2f * face, WrapMode.Loop);
            // The paths name the roulette's children, and "m_Enabled" is the SpriteRenderer's
            // enabled property. P1's curve is 1 then 0, and P2's is the reverse, so exactly one
            // sprite shows at a time.
            clip.SetCurve("Roulette1P", typeof(SpriteRenderer), "m_Enabled", Stepped(face, 1f, 0f));
            clip.SetCurve("Roulette2P", typeof(SpriteRenderer), "m_Enabled", Stepped(face, 0f, 1f));
            tie.a = Kit.Anim(roulette, false, clip);
            // Deactivated after the Animation is attached, so the clip is ready but nothing shows
            // until the roulette is switched on.
            roulette.SetActive(false);

            tie.effect = Kit.Add<FXAnimation>("TieEffect", 0f, 0f, tie.transform);
            tie.effect.gameObject.SetActive(false);
            Kit.Fill(tie);
            return tie;
        }

        /// <summary>first for a face's time, then second for the next, a step between.</summary>
        static AnimationCurve Stepped(float face, float first, float second)
        {
            // For Stepped(0.1, 1, 0) the keys are (0, 1), (0.1, 1), (0.1, 0) and (0.2, 0). The two
            // keys at 0.1 s give a jump rather than a ramp, so each half of the cycle holds one
            // value.
            return new AnimationCurve(new Keyframe(0f, first), new Keyframe(face, first), new Keyframe(face, second), new Keyframe(2f * face, second));
        }

        /// <summary>Three match-point slots in a row, hidden until the match points show.</summary>
        static MatchScoreAnimator[] MatchPoints(string name, Transform side)
        {
            var slots = new MatchScoreAnimator[3];
            for (int i = 0; i < slots.Length; i++)
            {
                // x = -1 + i places the slots at -1, 0 and 1 on y -2, named with suffixes 0 to 2.
                var sr = Kit.Sprite(name + i, -1f + i, -2f, 0.8f, 0.8f, side);
                slots[i] = sr.gameObject.AddComponent<MatchScoreAnimator>();
                // The component is added before the object is deactivated, so the slot exists but
                // stays hidden.
                sr.gameObject.SetActive(false);
            }
            return slots;
        }

        static UILabel Label(string name, float x, float y, Transform side)
        {
            var label = Kit.Add<UILabel>(name, x, y, side);
            label.gameObject.SetActive(false);
            return label;
        }

        static GameObject[] Hidden(string name, int n, Transform parent)
        {
            // A single object keeps the plain name, and several get index suffixes, so n 1 yields
            // "WinLightBelow" rather than "WinLightBelow0".
            GameObject[] objects = Enumerable.Range(0, n).Select(i => Kit.Obj(n == 1 ? name : name + i, 0f, 0f, parent)).ToArray();
            foreach (GameObject o in objects) o.SetActive(false);
            return objects;
        }

        static SpriteRenderer Off(SpriteRenderer sr)
        {
            sr.enabled = false;
            return sr;
        }

        static SpriteRenderer Dim(SpriteRenderer sr)
        {
            // Grey-blue at full alpha darkens the sprite's colours while keeping it opaque.
            sr.color = new Color(0.4f, 0.4f, 0.5f, 1f);
            return sr;
        }
    }
}
