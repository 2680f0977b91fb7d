/*
 * Singleton that tracks which Ball is the main one for other systems such as the camera.
 * SetMainBall moves an onDestroyPoolInstance subscription from the old ball to the new one, and
 * OnDestroyMainBall drops the reference when that ball is destroyed through its pool.
 */
using UnityEngine;

public class BallManager : MonoBehaviour
{
    private static BallManager instance;

    private Ball mainBall;

    void Awake()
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
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Unsubscribes before clearing, so a pooled ball that is later reused does not call back into
    /// this manager.
    /// </summary>
    private void OnDestroyMainBall()
    {
        if (mainBall != null)
        {
            mainBall.onDestroyPoolInstance -= OnDestroyMainBall;
            mainBall = null;
        }
    }

    /// <summary>
    /// Passing the current ball does nothing; passing null unsubscribes from the old ball and
    /// clears the reference.
    /// </summary>
    public void SetMainBall(Ball ball)
    {
        if (ball != mainBall)
        {
            if (mainBall != null)
            {
                mainBall.onDestroyPoolInstance -= OnDestroyMainBall;
            }

            mainBall = ball;

            if (mainBall != null)
            {
                mainBall.onDestroyPoolInstance += OnDestroyMainBall;
            }
        }
    }

    public static BallManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Also returns null when the stored ball is flagged as destroyed but its callback has not yet
    /// cleared the field.
    /// </summary>
    public Ball MainBall
    {
        get
        {
            if (mainBall != null && mainBall.PoolInstanceIsDestroyed)
                return null;
            return mainBall;
        }
    }
}
