using UnityEngine;

namespace Host
{
    /// <summary>The first scene: the company logo clip, whose last frame's event goes on to the language screen.</summary>
    public static class SplashScene
    {
        public const float ClipLength = 3f;

        [Scene("Splash")]
        static void Build()
        {
            Kit.GameCamera();
            var logo = Kit.Sprite("EvlenorLogo", 0f, 0f, 4f, 2f);
            var finished = logo.gameObject.AddComponent<EvlenorFinished>();
            finished.toLoad = "LanguageScreen";
            AnimationClip clip = Kit.Clip("EvlenorSplash", ClipLength);
            clip.AddEvent(new AnimationEvent { time = ClipLength, functionName = "GoToNext" });
            Kit.Anim(logo.gameObject, true, clip);
        }
    }
}
