/*
 * Numbered block that a ball wears down one point per hit; when the value reaches zero, the block
 * is removed through its pool. A shielded ball destroys it at once and adds its remaining value to
 * the score. Only contacts whose normal points mostly upward count as hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Block : SpawnItem
{
    public BoxCollider boxCollider;
    public Image colorImage;
    private int value;
    public Text valueTextComponent;
    [SerializeField]
    private Color[] BlockColors;

    public void Hit()
    {
        // Each hit costs exactly one point; reaching zero removes the block, otherwise its label
        // is refreshed.
        --value;
        if (value <= 0)
        {
            Kill();
        }
        else
        {
            OnValueChange();
        }
    }
    public void HitAll()
    {
        // The remaining value is scored before it is cleared; a block showing 7 adds 7 points.
        ScoreManager.Instance.AddScore(value);
        value = 0;
        Kill();
        OnValueChange();
    }

    public void Kill()
    {
        DestroyPoolInstance();
    }

    /// <summary>
    /// Refreshes the label and color each time a pooled block is enabled again.
    /// </summary>
    private void OnEnable()
    {
        OnValueChange();
    }

    private void OnValueChange()
    {

        valueTextComponent.text = value.ToString();
        // A new random color is picked from BlockColors on every change, so the block's color can
        // shift with each hit.
        colorImage.color = BlockColors[Random.Range(0, BlockColors.Length)];
    }

    private void OnCollisionEnter(Collision collision)
    {
        UpdateCollision(collision);
    }


    /// <summary>
    /// Handling Stay as well as Enter lets a ball that keeps touching the block keep landing hits,
    /// paced by the cooldown.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        UpdateCollision(collision);
    }

    private void UpdateCollision(Collision collision)
    {
        Vector3 collisionNormal =
                    collision.contacts[0].normal;

        // Only contacts whose normal has a positive y that outweighs its x count. For example,
        // (0.3, 0.9) qualifies, but (0.8, 0.5) and (0, -1) do not.
        if (collisionNormal.y > 0)
        {
            float x = Mathf.Abs(collisionNormal.x);
            if (x < Mathf.Abs(collisionNormal.y))
            {
                if (collision.collider.tag == "Ball")
                {
                    Ball ball = collision.gameObject.GetComponent<Ball>();
                    if (ball != null)
                    {
                        if (ball.BallSnake.IsShield)
                        {
                            BallFxFactory.Instance.CreateBallFx().transform.position = transform.position;
                            SoundManager.Instance.PlaySound(4);
                            HitAll();
                        }
                        else
                        {
                            // Starts the global cooldown before the ball and block each apply
                            // their hit, so further contacts are blocked until it runs out.
                            if (ball.CanHit)
                            {
                                BallMovementManager.Instance.NotifyBallHitBlock(this);
                                SoundManager.Instance.PlaySound(1);
                                ball.Hit(this);
                                Hit();
                            }
                        }
                        
                    }
                }
            }
        }
    }

    protected override float Extent
    {
        get
        {
            // Half the collider's height.
            return boxCollider.size.y * 0.5f;
        }
    }

    public int Value
    {
        set
        {
            if (value != this.value)
            {
                this.value = value;
                OnValueChange();
            }
        }
        get
        {
            return value;
        }
    }
}
