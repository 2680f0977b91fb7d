using UnityEngine;

/// <summary>
/// An object that a Pool hands out. Destroying it sends it back to its pool for reuse; one made
/// without a pool is destroyed for real.
/// </summary>
public class PoolInstance : MonoBehaviour
{
    public System.Action onDestroyPoolInstance;
    private MonoBehaviour ownerPool;
    private bool poolInstanceIsDestroyed;

    public void DestroyPoolInstance()
    {
        if (ownerPool != null)
        {
            poolInstanceIsDestroyed = true;
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }

        if (onDestroyPoolInstance != null)
        {
            onDestroyPoolInstance();
        }
    }

    public MonoBehaviour OwnerPool
    {
        set
        {
            ownerPool = value;
        }
    }

    public bool PoolInstanceIsDestroyed
    {
        set
        {
            poolInstanceIsDestroyed = value;
        }
        get
        {
            return poolInstanceIsDestroyed;
        }
    }
}
