/*
 * Moves the camera vertically after the main ball with SmoothDamp, keeping the y offset measured
 * at Start. Start needs BallManager to already have a main ball.
 */
using UnityEngine;

public class CameraFollowController : MonoBehaviour
{
    private Ball ball;
    private float currentVelocity;
    private float offset;
    public float smoothTime = 0.5f;

    private void FixedUpdate()
    {
        UpdateFollow(Time.deltaTime);
    }

    private void Start()
    {
        offset = transform.position.y - BallManager.Instance.MainBall.movementController.Position_Visual.y;
    }

    private void UpdateFollow(float deltaTime)
    {
        if (BallManager.Instance.MainBall != null)
        {
            Vector3 ballPosition =
                        BallManager.Instance.MainBall.movementController.Position_Visual;

            Vector3 position = transform.position;
            // Damps the camera's y minus its offset toward the ball's y with no speed limit;
            // currentVelocity carries between calls, and x and z never change.
            position.y = Mathf.SmoothDamp(position.y - offset, ballPosition.y, ref currentVelocity, smoothTime, Mathf.Infinity, deltaTime) + offset;
            transform.position = position;
        }
    }
}
