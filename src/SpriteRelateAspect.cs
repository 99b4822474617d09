/*
 * Once at startup, moves either this object or its direct children by part of a set offset, scaled
 * by where the camera's aspect ratio falls between 0.56 and 0.75. Editor gizmos show the full
 * offset target.
 */
using UnityEngine;

/// <summary>
/// Shifts sprite relative by their screen's aspect ratio.
/// <para>ex. Show/Hide objects above +4:3 ratio screen</para>
/// </summary>
public class SpriteRelateAspect : MonoBehaviour
{
    public enum EffectTo
    {
        Parent,
        OnlyChildren
    }

    public EffectTo effectTo = EffectTo.OnlyChildren;
    public Vector3 offsetPositionToMaxScreen;
    /// <summary>
    /// 3 / 4f is 0.75, the aspect at which the full offset applies; at or below minAspect nothing
    /// moves.
    /// </summary>
    float maxAspect = 3 / 4f;
    float minAspect = 0.56f;

    void Awake()
    {
        // InverseLerp clamps to 0..1. For example an aspect of 0.655 gives (0.655 - 0.56) / 0.19 =
        // 0.5, so half the offset is added.
        var lerpValue = Mathf.InverseLerp(minAspect, maxAspect, Camera.main.aspect);

        if (effectTo == EffectTo.OnlyChildren)
            foreach (Transform child in transform)
            {
                float x = Mathf.Lerp(child.position.x, child.position.x + offsetPositionToMaxScreen.x, lerpValue);
                float y = Mathf.Lerp(child.position.y, child.position.y + offsetPositionToMaxScreen.y, lerpValue);
                float z = Mathf.Lerp(child.position.z, child.position.z + offsetPositionToMaxScreen.z, lerpValue);
                child.position = new Vector3(x, y, z);
            }
        else
        {
            // Parent mode moves this object itself, which also carries every child along.
            float x = Mathf.Lerp(transform.position.x, transform.position.x + offsetPositionToMaxScreen.x, lerpValue);
            float y = Mathf.Lerp(transform.position.y, transform.position.y + offsetPositionToMaxScreen.y, lerpValue);
            float z = Mathf.Lerp(transform.position.z, transform.position.z + offsetPositionToMaxScreen.z, lerpValue);
            transform.position = new Vector3(x, y, z);                
        }
    }
    
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;

        if (effectTo == EffectTo.OnlyChildren)
            foreach (Transform child in transform)
            {
                var targetPosition = child.position + offsetPositionToMaxScreen;
                Gizmos.DrawLine(child.position, targetPosition);
                Gizmos.DrawWireSphere(targetPosition, 0.1f);
            }
        else
        {
            var targetPosition = transform.position + offsetPositionToMaxScreen;
            Gizmos.DrawLine(transform.position, targetPosition);
            Gizmos.DrawWireSphere(targetPosition, 0.1f);
        }
    }
}
