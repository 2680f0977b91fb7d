/*
 * Spawned bar whose Height and Width setters resize its UI image and its box collider together.
 * Extent reports half the height.
 */
using UnityEngine;

public class Bar : SpawnItem
{
    public BoxCollider boxCollider;
    public RectTransform imageRectTransform;
    [SerializeField]
    private float height = 2.1f;
    [SerializeField]
    private float width = 0.16f;

    /// <summary>
    /// The image's sizeDelta is divided by its local scale so that its scaled size equals width and
    /// height. For example, width 0.16 at x scale 0.01 gives a sizeDelta x of 16.
    /// </summary>
    private void OnSizeChange()
    {
        Vector2 newImageSizeDelta = imageRectTransform.sizeDelta;
        newImageSizeDelta.x = width / imageRectTransform.localScale.x;
        newImageSizeDelta.y = height / imageRectTransform.localScale.y;
        imageRectTransform.sizeDelta = newImageSizeDelta;

        // The collider takes the same width and height with zero depth.
        boxCollider.size =
            new Vector3(width, height, 0);
    }

    protected override float Extent
    {
        get
        {
            return Height * 0.5f;
        }
    }

    public float Height
    {
        set
        {
            // Setting an equal value skips the resize; the serialized defaults are applied only
            // after a real change.
            if (height != value)
            {
                height = value;
                OnSizeChange();
            }
        }
        get
        {
            return height;
        }
    }

    public float Width
    {
        set
        {
            if (width != value)
            {
                width = value;
                OnSizeChange();
            }
        }
        get
        {
            return width;
        }
    }
}
