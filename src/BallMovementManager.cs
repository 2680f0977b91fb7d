/*
 * Global hit cooldown. NotifyBallHitBlock opens a window of currentDelayBetweenHits seconds during
 * which CanHit is false, and FixedUpdate counts that window down. Because isHitting starts true
 * with zero time left, CanHit first becomes true after the first physics step.
 */
using UnityEngine;

public class BallMovementManager : MonoBehaviour
{
    private static BallMovementManager instance;

    private float remainingTimeBeforeCanHitAgain;
    public float currentDelayBetweenHits = 0.15f;
    private bool isHitting = true;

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
        }
    }

    private void FixedUpdate()
    {
        if (isHitting)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed timestep; with the 0.15 s delay and
            // a 0.02 s step, hits resume after about eight steps.
            remainingTimeBeforeCanHitAgain -= Time.deltaTime;
            if (remainingTimeBeforeCanHitAgain <= 0)
            {
                // Clamping to zero keeps the next window from being shortened by leftover negative
                // time.
                remainingTimeBeforeCanHitAgain = 0;
                isHitting = false;
            }
        }
    }

    public bool CanHit
    {
        get
        {
            return !isHitting;
        }
    }

    /// <summary>
    /// Each notification restarts the full delay, even if a cooldown is already running.
    /// </summary>
    public void NotifyBallHitBlock(Block block)
    {
        isHitting = true;
        remainingTimeBeforeCanHitAgain = currentDelayBetweenHits;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static BallMovementManager Instance
    {
        get
        {
            return instance;
        }
    }
}
