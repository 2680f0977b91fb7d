/*
 * Singleton pool of Ball components that hands out balls parented under ballsRoot. BallSnake
 * builds its body by calling CreateBall once per ball it adds.
 */
using UnityEngine;

public class BallFactory : Pool<Ball>
{
    public Transform ballsRoot;

    private static BallFactory instance;

    /// <summary>
    /// A second copy logs a warning, destroys its own GameObject and returns before base.Awake, so
    /// only the first copy sets up the pool.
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

    public Ball CreateBall()
    {
        Ball newBall = CreatePoolInstance();
        // Passing false keeps the ball's local position, rotation and scale as they are, now
        // relative to ballsRoot.
        newBall.transform.SetParent(ballsRoot, false);
        return newBall;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static BallFactory Instance
    {
        get
        {
            return instance;
        }
    }
}
