/*
 * Singleton pool of BallItem pickups, each placed under ballItemsRoot when created.
 */
using UnityEngine;

[AddComponentMenu("SnakeBalls/BallItemFactory")]
public class BallItemFactory : Pool<BallItem>
{
    public Transform ballItemsRoot;

    private static BallItemFactory instance;

    /// <summary>
    /// The first instance claims the singleton and initialises the pool; any later copy logs a
    /// warning and destroys itself without initialising it.
    /// </summary>
    protected override void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("A singleton can only be instantiated once!");
            Destroy(gameObject);
            return;
        }

        base.Awake();
    }

    public BallItem CreateBallItem()
    {
        BallItem ballItem = CreatePoolInstance();
        ballItem.transform.SetParent(ballItemsRoot, false);
        return ballItem;
    }

    /// <summary>
    /// Clearing only when this is the registered instance keeps a destroyed duplicate from erasing
    /// the live reference.
    /// </summary>
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static BallItemFactory Instance
    {
        get
        {
            return instance;
        }
    }
}
