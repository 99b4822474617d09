using UnityEngine;

namespace Host
{
    /// <summary>
    /// The objective screen, loaded over the game selector in round 1: its camera, the two spines
    /// and the pieces of its three waves (inactive until played). It is built after GSLogic's
    /// Start, so the recipe points sendMessageDone at the GSLogic object, which gets "Done".
    /// </summary>
    static class ObjectiveScreenScene
    {
        [Scene("ObjectiveScreen")]
        static void Build()
        {
            var screen = Kit.Add<ObjectiveScreen>("ObjectiveScreen");
            Transform t = screen.transform;
            screen.objectiveScreenCamera = Kit.Add<Camera>("ObjectiveScreenCamera", 0f, 0f, t);
            screen.objectiveScreenCamera.orthographic = true;
            screen.objectiveScreenCamera.orthographicSize = 5f;
            screen.spine1 = Kit.Add<SkeletonAnimation>("ObjectiveSpine1", 0f, -2.5f, t);
            screen.spine2 = Kit.Add<SkeletonAnimation>("ObjectiveSpine2", 0f, 2.5f, t);
            screen.playOnStart = new[] { Piece("ObjectiveBackground", 0f, t, "ObjectiveIn") };
            screen.playOnImpact = new[] { Piece("ObjectiveWordBelow", -1f, t, "ObjectiveImpact"), Piece("ObjectiveWordAbove", 1f, t, "ObjectiveImpact") };
            screen.playAfterImpact = new[] { Piece("ObjectiveShine", 0f, t, "ObjectiveShine") };
            GSLogic logic = Object.FindObjectOfType<GSLogic>();
            if (logic != null) screen.sendMessageDone = logic.gameObject;
        }

        static Animation Piece(string name, float y, Transform parent, string clip)
        {
            Animation a = Kit.Anim(Kit.Sprite(name, 0f, y, 1f, 1f, parent).gameObject, false, Kit.Clip(clip, 0.5f));
            a.gameObject.SetActive(false);
            return a;
        }
    }
}
