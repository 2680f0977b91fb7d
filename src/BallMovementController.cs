using UnityEngine;

/// <summary>
/// Only the active ball, the head, moves on its own and collides: it climbs at speed and, while the
/// pointer is held, moves toward the pointer's x at up to sideSpeed.
/// </summary>
public class BallMovementController : MonoBehaviour
{
    public Rigidbody rigidbodyComponent;
    public float speed = 5f;
    public float sideSpeed = 15f;
    private bool active;

    private void FixedUpdate()
    {
        if (active)
        {
            Vector3 position = rigidbodyComponent.position;
            position.y += speed * Time.deltaTime;
            if (Input.GetMouseButton(0))
            {
                float targetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                float maxStep = sideSpeed * Time.deltaTime;
                position.x += Mathf.Clamp(targetX - position.x, -maxStep, maxStep);
            }
            rigidbodyComponent.position = position;
        }
    }

    public bool Active
    {
        set
        {
            active = value;
            rigidbodyComponent.isKinematic = !value;
        }
        get
        {
            return active;
        }
    }

    public Vector3 Position_Physical
    {
        set
        {
            rigidbodyComponent.position = value;
        }
    }

    public Vector3 Position_Visual
    {
        set
        {
            transform.position = value;
        }
        get
        {
            return transform.position;
        }
    }
}
