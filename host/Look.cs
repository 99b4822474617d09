using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The host's plain stand-in for the screen: what each shown object would show now, read from
    /// the state the stand-ins keep. It runs no frame.
    /// </summary>
    public static class Look
    {
        /// <summary>One line per shown object whose name holds word (any, when word is empty).</summary>
        public static IEnumerable<string> Lines(string word)
        {
            foreach (IGrouping<GameObject, Component> g in Object.FindObjectsOfType<Component>().GroupBy(c => c.gameObject))
            {
                GameObject go = g.Key;
                if (!string.IsNullOrEmpty(word) && go.name.IndexOf(word, System.StringComparison.OrdinalIgnoreCase) < 0) continue;
                Renderer r = go.GetComponent<Renderer>();
                bool drawn = r == null || r.enabled;
                List<string> shown = g.Select(c => Shows(c, drawn)).Where(s => s != null).ToList();
                if (shown.Count == 0) continue;
                Vector3 p = go.transform.position;
                yield return string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0} {2:0.0}): {3}", go.name, System.Math.Round(p.x, 1) + 0.0, System.Math.Round(p.y, 1) + 0.0, string.Join("; ", shown));
            }
        }

        /// <summary>What a component shows, or null when it shows nothing; drawn: its object's renderer, if any, is on.</summary>
        static string Shows(Component c, bool drawn)
        {
            var label = c as UILabel;
            if (label != null) return label.enabled && label.alpha > 0f ? Quote(label.text) : null;
            var ui = c as UISprite;
            if (ui != null) return ui.enabled && ui.alpha > 0f ? "sprite " + ui.spriteName : null;
            var sprite = c as SpriteRenderer;
            if (sprite != null) return sprite.enabled && sprite.color.a > 0f && sprite.sprite != null ? "sprite " + sprite.sprite.name : null;
            var mesh = c as TextMesh;
            if (mesh != null) return drawn && mesh.color.a > 0f ? Quote(mesh.text) : null;
            var tk2d = c as tk2dTextMesh;
            if (tk2d != null) return drawn && tk2d.enabled ? Quote(tk2d.text) : null;
            var skeleton = c as SkeletonAnimation;
            if (skeleton != null) return drawn && skeleton.enabled ? "animation " + (skeleton.AnimationName ?? "(none)") : null;
            return null;
        }

        static string Quote(string text) { return "\"" + text.Replace("\n", "\\n") + "\""; }
    }
}
