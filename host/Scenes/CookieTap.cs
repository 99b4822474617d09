using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// CookieTap, as far as its files go (no controller, no tutorial, no end): a tap on a cookie
    /// bursts it. "CTCookie" (x -1, y 0) throws its pieces up and they fall to P1's side;
    /// "CTCookieSpecial" (x 1, y 0) throws them down and they fall up to P2's. Each side's catcher
    /// runs under its pieces; a piece reaching the catching area it carries scores for that side
    /// and brings out a candle.
    /// </summary>
    public static class CookieTapScene
    {
        /// <summary>Pieces per cookie, and so candles per side.</summary>
        const int Pieces = 5;

        [Scene("CookieTap")]
        static void Build()
        {
            // The catching areas read ScoreManager and touches need the game camera. Not the whole
            // AdditiveGameScene: its pause button, with no match, colours itself from the scene's
            // catalogue entry, and a game not available has none.
            Kit.GameCamera();
            Kit.Add<ScoreManager>("ScoreManager");

            Cookie("CTCookie", -1f, false);
            Cookie("CTCookieSpecial", 1f, true);
            Catcher("Below", -1f);
            Catcher("Above", 1f);

            var candles = Kit.Add<CTCandleCollection>("CTCandleCollection");
            candles.belows = Enumerable.Range(0, Pieces).Select(i => Candle("CandleBelow" + i, -2f + i, -4.6f, 0f, candles.transform)).ToArray();
            candles.aboves = Enumerable.Range(0, Pieces).Select(i => Candle("CandleAbove" + i, 2f - i, 4.6f, 180f, candles.transform)).ToArray();

            foreach (var (name, x, alternate) in new[] { ("CTLightBulbLeft", -2.4f, false), ("CTLightBulbRight", 2.4f, true) })
            {
                var bulb = Kit.Add<CTLightBulb>(name, x, 0f);
                bulb.isAlternate = alternate;
                Kit.Sprite(name + "Light", 0f, 0f, 0.3f, 0.3f, bulb.transform);
            }
            var star = Kit.Add<CTStar>("CTStar", 0f, 1.2f);
            Kit.Anim(star.gameObject, false, Kit.Clip("StarBounce"));

            var particles = Kit.Add<CTParticlePlayer>("CTParticlePlayer");
            particles.criticalParticle = Kit.Add<ParticleSystem>("CriticalParticle", 0f, 0f, particles.transform);
        }

        /// <summary>A cookie: its sprite is what a tap presses, the press sends it "Explode".</summary>
        static void Cookie(string name, float x, bool special)
        {
            SpriteRenderer sr = Kit.Sprite(name, x, 0f, 1.2f, 1.2f);
            var cookie = sr.gameObject.AddComponent<CTCookie>();
            cookie.special = special;
            cookie.cookieGiveOut = Pieces;
            cookie.splitPiece1 = Piece(name + "Half1", 0.6f, 1.2f, false);
            cookie.splitPiece2 = Piece(name + "Half2", 0.6f, 1.2f, false);
            cookie.cookiePieces = Enumerable.Range(0, 3).Select(i => Piece(name + "Piece" + i, 0.35f, 0.35f, true)).ToArray();
            var button = sr.gameObject.AddComponent<SendMessageWhenPressed>();
            button.sr = sr;
            button.onPressMessage = "Explode";
            button.onReleaseMessage = string.Empty;
            button.messageReceivers = new[] { cookie.gameObject };
        }

        /// <summary>
        /// A piece prefab with its body; mass 3.5 keeps the throw on screen (the small pieces rise
        /// at most 2 units before they fall). Small pieces are CTSmallCookies.
        /// </summary>
        static GameObject Piece(string name, float w, float h, bool small)
        {
            return Engine.BuildPrefab(() =>
            {
                SpriteRenderer sr = Kit.Sprite(name, 0f, 0f, w, h);
                sr.gameObject.AddComponent<Rigidbody2D>().mass = 3.5f;
                if (small) sr.gameObject.AddComponent<CTSmallCookie>();
                return sr.gameObject;
            });
        }

        /// <summary>
        /// A side's catcher (side -1 P1 below, 1 P2 above, turned): its sprite, its spine, and the
        /// catching area it carries (a 3D box collider, 1.4 × 0.6, 0.5 towards the middle); it
        /// walks between two bounds at x ±2.3.
        /// </summary>
        static void Catcher(string side, float s)
        {
            var catcher = Kit.Add<CTCatcher>("CTCatcher" + side, 0f, 3.9f * s);
            catcher.upper = s > 0f;
            if (catcher.upper) catcher.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
            catcher.spriteTransform = Kit.Sprite("CTCatcherSprite" + side, 0f, 0f, 1f, 1f, catcher.transform).transform;
            var spine = Kit.Obj("CTSpine" + side, 0f, 0f, catcher.transform);
            spine.AddComponent<MeshRenderer>();
            spine.AddComponent<SkeletonAnimation>();
            spine.AddComponent<CTSpine>();
            catcher.leftBound = Kit.Obj("CTLeftBound" + side, -2.3f, 3.9f * s).transform;
            catcher.rightBound = Kit.Obj("CTRightBound" + side, 2.3f, 3.9f * s).transform;

            var area = Kit.Add<CTCatchingArea>("CTCatchingArea" + side, 0f, 0.5f, catcher.transform);
            area.upper = catcher.upper;
            area.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.6f, 1f);
        }

        /// <summary>
        /// A candle: its body as child 0 (with its flame) holding the jump and cheer clips; the body
        /// is hidden until its jump brings it out.
        /// </summary>
        static CTCandleKun Candle(string name, float x, float y, float turn, Transform parent)
        {
            var candle = Kit.Add<CTCandleKun>(name, x, y, parent);
            candle.transform.localRotation = Quaternion.Euler(0f, 0f, turn);
            SpriteRenderer body = Kit.Sprite(name + "Body", 0f, 0f, 0.3f, 0.6f, candle.transform);
            body.enabled = false;
            AnimationClip jump = Kit.Clip("CandleJump", 0.5f);
            jump.SetCurve("", typeof(SpriteRenderer), "m_Enabled", AnimationCurve.Linear(0f, 1f, 0.5f, 1f));
            Kit.Anim(body.gameObject, false, jump, Kit.Clip("CandleCheer", 1f, WrapMode.Loop));
            Kit.Add<CTCandleFlame>(name + "Flame", 0f, 0.4f, body.transform).scaleRange = 0.05f;
            return candle;
        }
    }
}
