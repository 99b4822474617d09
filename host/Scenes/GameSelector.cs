/*
 * Builds the game selector scene: the camera, music and pause objects first, then one UI root
 * under which GSLogic receives its arrows, touch areas, round labels, score packs, masks, name
 * label and banner prefabs. Intro and Reel then add GameIntro and SlotGameManager as separate
 * roots, and GameIntro is handed the same UI root. Most pieces are built together with their
 * animation clips and assigned to the fields of the component that drives them. Several start
 * disabled or inactive, so nothing of the intro or the name labels shows until the logic turns it
 * on.
 */
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The game selector: GSLogic with the four arrows, the touch areas (up, down, left, right
    /// and the centre banner, apart from each other), the round labels and score packs, the
    /// masks, the game name label and the banner prefabs; the intro (GameIntro) and the reel
    /// (SlotGameManager) that run after a pick; the pause objects without a game theme (no game
    /// is current in round 1), the camera and the music. In round 1 GSLogic loads the objective
    /// screen over it.
    /// </summary>
    static class GameSelectorScene
    {
        [Scene("GameSelector")]
        static void Build()
        {
            Kit.GameCamera();
            Kit.Music();
            Kit.Pause(false);

            // Every selector piece below is parented here, and Intro receives this object as
            // gameSelectorUI, so this one object stands for the whole selector UI.
            Transform ui = Kit.Obj("GameSelectorUI").transform;
            var logic = Kit.Add<GSLogic>("GSLogic");
            // The two props face each other across the screen, the logo at y 4.5 and the stage at
            // -4.5, and each gets its own PropIn clip.
            logic.propInNgui = new[] { Piece("PropLogo", 0f, 4.5f, ui, Kit.Clip("PropIn")), Piece("PropStage", 0f, -4.5f, ui, Kit.Clip("PropIn")) };
            logic.panelButton = Kit.Obj("PanelButton", 0f, 0f, ui);

            // With width and height after x and y, up and down cover y 2.0 to 3.2 (and its
            // mirror), left and right cover x 1.7 to 2.7 (and its mirror), and the centre covers x
            // -1.2 to 1.2 and y -0.8 to 0.8. The nearest edges, 1.2 against 1.7 and 0.8 against
            // 2.0, leave a gap, so no two areas overlap.
            logic.upArea = Kit.Sprite("UpArea", 0f, 2.6f, 2f, 1.2f, ui);
            logic.downArea = Kit.Sprite("DownArea", 0f, -2.6f, 2f, 1.2f, ui);
            logic.leftArea = Kit.Sprite("LeftArea", -2.2f, 0f, 1f, 1.6f, ui);
            logic.rightArea = Kit.Sprite("RightArea", 2.2f, 0f, 1f, 1.6f, ui);
            logic.centerArea = Kit.Sprite("CenterArea", 0f, 0f, 2.4f, 1.6f, ui);
            // Each arrow sits at the same coordinate as its touch area: up and down at y ±2.6,
            // left and right at x ±2.2.
            logic.selectUp = SetArrow<GSSelectUp>("SelectUp", 2.6f, ui);
            logic.selectDown = SetArrow<GSSelectDown>("SelectDown", -2.6f, ui);
            logic.selectLeft = GameArrow<GSSelectLeft>("SelectLeft", -2.2f, ui);
            logic.selectRight = GameArrow<GSSelectRight>("SelectRight", 2.2f, ui);

            // Both language variants are given the same word.
            logic.engRound = "ROUND";
            logic.thaiRound = "ROUND";
            // The round labels at y ±4.2 sit just inside the score packs at ±4.6, one pair per
            // player.
            logic.roundDown = Kit.Add<UILabel>("RoundBelow", 0f, -4.2f, ui);
            logic.roundUp = Kit.Add<UILabel>("RoundAbove", 0f, 4.2f, ui);
            logic.scoreDown = ScorePack("ScoreBelow", -4.6f, ui);
            logic.scoreUp = ScorePack("ScoreAbove", 4.6f, ui);
            logic.topRoundLabel = Kit.Add<UILabel>("TopRoundLabel", 0f, 4f, ui);
            // The top round label is disabled here and shows only if the logic enables it.
            logic.topRoundLabel.enabled = false;

            logic.yellowMaskAnim = Kit.Anim(Kit.Add<UISprite>("YellowMask", 0f, 0f, ui).gameObject, false, Kit.Clip("FadeAlphaIn", 0.5f), Kit.Clip("FadeAlpha", 0.5f));
            logic.blackMaskAnim = Kit.Anim(Kit.Add<UISprite>("BlackMask", 0f, 0f, ui).gameObject, false, Kit.Clip("BlackMaskFade", 0.5f));
            // This reads the UISprite from the black mask's own object, so the animation and the
            // sprite refer to the same mask.
            logic.blackMaskSprite = logic.blackMaskAnim.GetComponent<UISprite>();
            logic.introWordBelow = Piece("IntroWordBelow", 0f, -1.5f, ui, Kit.Clip("IntroWord"));
            logic.introWordAbove = Piece("IntroWordAbove", 0f, 1.5f, ui, Kit.Clip("IntroWord"));
            // The intro words are built inactive, so their IntroWord clips cannot play until the
            // logic activates them.
            logic.introWordBelow.gameObject.SetActive(false);
            logic.introWordAbove.gameObject.SetActive(false);
            logic.gameNameLabel = NameLabel(ui);

            // The random banner placeholder has the same 2 × 1.4 size as the GameBanner and
            // ReelBanner sprites, so it fits any banner slot.
            logic.randomBannerSprite = UnityEngine.Sprite.Placeholder("RandomBanner", 2f, 1.4f);
            logic.prefab = Engine.BuildPrefab(() => Banner());
            logic.groupBannerPrefab = Engine.BuildPrefab(() =>
            {
                // The bounce clip is on a child rather than on the group itself, so the group's
                // own transform stays free for the logic to place.
                var group = Kit.Add<GSGroupBanner>("GroupBanner");
                group.moveBounceUpAnim = Kit.Anim(Kit.Obj("MoveBounceUp", 0f, 0f, group.transform), false, Kit.Clip("MoveBounceUp", 0.5f));
                return group;
            });
            logic.bannerDiamondAnim = Kit.Add<FXAnimation>("BannerDiamond", 0f, 0f, ui);
            // The diamond's clip is on a child of the FXAnimation object, and the whole object is
            // then made inactive.
            Kit.Anim(Kit.Obj("BannerDiamondAnim", 0f, 0f, logic.bannerDiamondAnim.transform), false, Kit.Clip("BannerDiamond"));
            logic.bannerDiamondAnim.gameObject.SetActive(false);

            Intro(ui.gameObject);
            Reel();
        }

        /// <summary>An up/down arrow: the set clips, the arrow and number sprites.</summary>
        static T SetArrow<T>(string name, float y, Transform parent) where T : GSSelect
        {
            // Both arrow kinds must derive from GSSelect, which is what gives them the anim field
            // set here; Kit.Fill's result is returned as T.
            var arrow = Kit.Add<T>(name, 0f, y, parent);
            arrow.anim = Kit.Anim(arrow.gameObject, false, Kit.Clip("SelectSetIdle", 1f, WrapMode.Loop), Kit.Clip("SelectSetPress", 0.3f));
            return Kit.Fill(arrow);
        }

        /// <summary>A left/right arrow: the logo-in, idle and press clips.</summary>
        static T GameArrow<T>(string name, float x, Transform parent) where T : GSSelect
        {
            var arrow = Kit.Add<T>(name, x, 0f, parent);
            // LogoIn is added only to the left and right game arrows; the up and down set arrows
            // have only their idle and press clips.
            arrow.anim = Kit.Anim(arrow.gameObject, false, Kit.Clip("SelectGameIdle", 1f, WrapMode.Loop), Kit.Clip("SelectGame", 0.3f), Kit.Clip("LogoIn", 0.5f));
            return Kit.Fill(arrow);
        }

        static GSScorePack ScorePack(string name, float y, Transform parent)
        {
            var pack = Kit.Add<GSScorePack>(name, 0f, y, parent);
            // Three point sprites per player, created under the pack.
            pack.scores = Kit.Many<UISprite>(name + "Point", 3, pack.transform);
            return pack;
        }

        /// <summary>The game name, one label per player; hidden until a banner is centred.</summary>
        static GameNameLabel NameLabel(Transform parent)
        {
            var label = Kit.Add<GameNameLabel>("GameNameLabel", 0f, 0f, parent);
            var below = Kit.Add<UILabel>("GameNameBelow", 0f, -1.6f, label.transform);
            var above = Kit.Add<UILabel>("GameNameAbove", 0f, 1.6f, label.transform);
            // All three arrays use the same order: index 0 is the player below, 1 the player
            // above.
            label.gameObjects = new[] { below.gameObject, above.gameObject };
            label.nguiTexts = new[] { below, above };
            label.appearAnimations = new[] { Kit.Anim(below.gameObject, false, Kit.Clip("NameAppear")), Kit.Anim(above.gameObject, false, Kit.Clip("NameAppear")) };
            return label;
        }

        /// <summary>A banner: its icon, the shrink/grow clips, the like and coming-soon badges (hidden).</summary>
        static GSGameBanner Banner()
        {
            var sr = Kit.Sprite("GameBanner", 0f, 0f, 2f, 1.4f);
            var banner = sr.gameObject.AddComponent<GSGameBanner>();
            banner.sprite = sr;
            // Both banner clips last 0.1 s, so a banner shrinks or grows almost instantly as the
            // selection changes.
            banner.anim = Kit.Anim(sr.gameObject, false, Kit.Clip("BannerShrink", 0.1f), Kit.Clip("BannerGrow", 0.1f));
            banner.facebookLike = Kit.Sprite("FacebookLike", 0.6f, 0.5f, 0.5f, 0.5f, sr.transform);
            banner.facebookLike.enabled = false;
            banner.facebookLikeAnim = Kit.Anim(banner.facebookLike.gameObject, false, Kit.Clip("FacebookLike", 1f, WrapMode.Loop));
            banner.comingSoon = Kit.Sprite("ComingSoon", 0f, 0f, 2f, 0.5f, sr.transform);
            banner.comingSoon.enabled = false;
            return banner;
        }

        /// <summary>The intro after a pick: round labels, the black overlay, pinwheel, bursts and the game name.</summary>
        static void Intro(GameObject selectorUI)
        {
            var intro = Kit.Add<GameIntro>("GameIntro");
            Transform t = intro.transform;
            intro.gameSelectorUI = selectorUI;
            intro.groupBanners = Kit.Obj("GroupBanners", 0f, 0f, t);
            // Only the GameObject is stored, so its BlackFadeIn clip is reached through that
            // object's Animation.
            intro.black = Piece("Black", 0f, 0f, t, Kit.Clip("BlackFadeIn", 0.5f)).gameObject;
            intro.blackBG = Kit.Obj("BlackBG", 0f, 0f, t);
            intro.blackBG.SetActive(false);
            intro.bigPinwheel = Kit.Obj("BigPinwheel", 0f, 0f, t);
            intro.bigPinwheel.SetActive(false);
            intro.pinwheelBouncer = Piece("PinwheelBouncer", 0f, 0f, t, Kit.Clip("PinwheelBounce"));
            intro.pinwheelBouncer.gameObject.SetActive(false);
            // Two Phang bursts are created, alongside the single SpaceBurst.
            intro.phangs = Kit.Many<ParticleSystem>("Phang", 2, t);
            intro.spaceBurst = Kit.Add<ParticleSystem>("SpaceBurst", 0f, 0f, t);
            intro.bannerDiamond = Kit.Add<FXAnimation>("IntroDiamond", 0f, 0f, t);
            intro.bannerDiamondSmaller = Kit.Add<FXAnimation>("IntroDiamondSmaller", 0f, 0f, t);
            intro.bannerDiamond.gameObject.SetActive(false);
            intro.bannerDiamondSmaller.gameObject.SetActive(false);
            intro.roundBelow = Kit.Add<UILabel>("IntroRoundBelow", 0f, -2f, t);
            intro.roundAbove = Kit.Add<UILabel>("IntroRoundAbove", 0f, 2f, t);
            Kit.Anim(intro.roundBelow.gameObject, false, Kit.Clip("RoundIn", 1.3f));
            Kit.Anim(intro.roundAbove.gameObject, false, Kit.Clip("RoundIn", 1.3f));
            intro.belowGameName = Kit.Add<UILabel>("IntroGameNameBelow", 0f, -2f, t);
            intro.aboveGameName = Kit.Add<UILabel>("IntroGameNameAbove", 0f, 2f, t);
            intro.belowGameName.gameObject.SetActive(false);
            intro.aboveGameName.gameObject.SetActive(false);
            // The array holds one game name animation, shared by both players' labels.
            intro.gameNameAnimations = new[] { Piece("IntroGameNameIn", 0f, 0f, t, Kit.Clip("GameNameIn")) };
        }

        /// <summary>
        /// The reel: banners slide from startPoint (right, x above 0) to endPoint (left), the
        /// centre (x = 0) half-way, where the chosen game stops.
        /// </summary>
        static void Reel()
        {
            var reel = Kit.Add<SlotGameManager>("SlotGameManager");
            // Banners run from x 4 to x -4, so the half-way point is exactly x 0, the centre where
            // the chosen game stops.
            reel.startPoint = new Vector3(4f, 0f, 0f);
            reel.endPoint = new Vector3(-4f, 0f, 0f);
            reel.phang = Kit.Add<ParticleSystem>("ReelPhang", 0f, 0f, reel.transform);
            reel.tackSoundMethod = "PlayClick2";
            reel.boomSoundMethod = "PlaySoftBomb";
            reel.bannerPrefab = Engine.BuildPrefab(() =>
            {
                var sr = Kit.Sprite("ReelBanner", 0f, 0f, 2f, 1.4f);
                // Reel banners start hidden, so a banner does not show until something enables its
                // sprite.
                sr.enabled = false;
                var banner = sr.gameObject.AddComponent<GIGameBanner>();
                banner.sprite = sr;
                banner.anim = Kit.Anim(sr.gameObject, false, Kit.Clip("Grow", 0.3f), Kit.Clip("Out", 0.3f));
                return banner;
            });
        }

        /// <summary>
        /// A shared helper that creates a positioned child with the given clips and returns its
        /// Animation; callers that need the object itself use .gameObject.
        /// </summary>
        static Animation Piece(string name, float x, float y, Transform parent, params AnimationClip[] clips)
        {
            return Kit.Anim(Kit.Obj(name, x, y, parent), false, clips);
        }
    }
}
