/*
 * Swaps its SpriteRenderer's sprite to an entry of the sprites array chosen by index.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteChanger : MonoBehaviour
{
    public Sprite[] sprites;

    SpriteRenderer renderer;

    void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    public void ChangeSprite(int toIndex)
    {
        // Out-of-range indices, including any index on an empty array, log an error and leave the
        // current sprite unchanged.
        if (toIndex < 0 || toIndex >= sprites.Length)
        {
            Debug.LogError("Sprite index out of range!");
            return;
        }

        renderer.sprite = sprites[toIndex];
    }

    public static void DDD()
    {
        Debug.LogError("DDD");       
    }

    [ContextMenu("Do Something")]
    void DoSomething()
    {
        Debug.Log("Perform operation");
    }
}
