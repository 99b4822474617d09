/*
 * Builds the language screen on the shared game camera: a LanguageScreen whose two option sprites
 * each get a half-second touched clip, plus a cover object held as a GameObject.
 */
using UnityEngine;

namespace Host
{
    /// <summary>The language choice: English above, Thai below, and the black cover of the first moments.</summary>
    public static class LanguageScreenScene
    {
        [Scene("LanguageScreen")]
        static void Build()
        {
            // The returned CameraControl is unused here; the call is made for the camera it
            // builds.
            Kit.GameCamera();
            var screen = Kit.Add<LanguageScreen>("LanguageScreen");
            screen.english = Kit.Sprite("English", 0f, 1.5f, 3f, 1.5f, screen.transform);
            Kit.Anim(screen.english.gameObject, false, Kit.Clip("EnglishTouched", 0.5f));
            screen.thai = Kit.Sprite("Thai", 0f, -1.5f, 3f, 1.5f, screen.transform);
            Kit.Anim(screen.thai.gameObject, false, Kit.Clip("ThaiTouched", 0.5f));
            // At 6 × 10 units, the cover spans the full 10-unit height of the size-5 orthographic
            // camera.
            screen.black = Kit.Sprite("Black", 0f, 0f, 6f, 10f, screen.transform).gameObject;
        }
    }
}
