using UnityEngine;

/// <summary>
/// A laid item goes back to its pool once its top, Extent above its position, is below the bottom
/// of the main camera's view.
/// </summary>
public abstract class SpawnItem : PoolInstance
{
    protected abstract float Extent
    {
        get;
    }

    private void Update()
    {
        Camera mainCamera = Camera.main;
        if (transform.position.y + Extent < mainCamera.transform.position.y - mainCamera.orthographicSize)
        {
            DestroyPoolInstance();
        }
    }
}
