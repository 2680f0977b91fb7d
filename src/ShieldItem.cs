using UnityEngine;

public class ShieldItem : SpawnItem
{
    public BoxCollider boxCollider;
    public float shieldTime = 5f;

    protected override float Extent
    {
        get
        {
            return boxCollider.size.y * 0.5f;
        }
    }

    /// <summary>
    /// A ball of the snake picks the shield up for shieldTime seconds, then the item goes.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Ball")
        {
            Ball ball = collider.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                ball.BallSnake.GetShield(shieldTime);
                SoundManager.Instance.PlaySound(3);
                DestroyPoolInstance();
            }
        }
    }
}
