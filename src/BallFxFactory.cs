/*
 * Singleton pool of BallFx effects parented under blockFxsRoot. Block requests one at its own
 * position when a shielded ball smashes it.
 */
using UnityEngine;

public class BallFxFactory : Pool<BallFx>
{
    public BallFx ballFxModel;
    public Transform blockFxsRoot;

    private static BallFxFactory instance;

    /// <summary>
    /// Only the first instance becomes the singleton and runs base.Awake; any later copy destroys
    /// its GameObject and stops there.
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

    public BallFx CreateBallFx()
    {
        BallFx newBallFx = CreatePoolInstance();
        newBallFx.transform.SetParent(blockFxsRoot, false);
        return newBallFx;
    }

    /// <summary>
    /// The static reference is cleared only when this object owns it, so destroying a rejected
    /// duplicate leaves the live singleton in place.
    /// </summary>
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static BallFxFactory Instance
    {
        get
        {
            return instance;
        }
    }
}
