/*
 * Singleton pool of Block objects parented under blocksRoot when created.
 */
using UnityEngine;

public class BlockFactory : Pool<Block>
{
    public Transform blocksRoot;

    private static BlockFactory instance;

    /// <summary>
    /// The first instance claims the singleton and initialises the pool; duplicates destroy
    /// themselves before base.Awake.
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

    public Block CreateBlock()
    {
        Block block = CreatePoolInstance();
        // Keeps the block's local transform values relative to blocksRoot rather than its world
        // position.
        block.transform.SetParent(blocksRoot, false);
        return block;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static BlockFactory Instance
    {
        get
        {
            return instance;
        }
    }
}
