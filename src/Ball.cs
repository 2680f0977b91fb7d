using UnityEngine;

public class Ball : PoolInstance
{
    public BallMovementController movementController;
    private BallSnake ballSnake;

    /// <summary>
    /// Scores the hit before the snake takes it, so that the last ball's hit counts toward the best
    /// score. The lost head goes back to its pool.
    /// </summary>
    public void Hit(Block block)
    {
        ScoreManager.Instance.AddScore(1);
        if (ballSnake.Hit(this, block))
        {
            DestroyPoolInstance();
        }
    }

    public bool CanHit
    {
        get
        {
            return ballSnake.CanHit(this) && BallMovementManager.Instance.CanHit;
        }
    }

    public BallSnake BallSnake
    {
        set
        {
            ballSnake = value;
        }
        get
        {
            return ballSnake;
        }
    }
}
