/*
 * Pickup that adds Value balls to the snake of a "Ball"-tagged collider entering its trigger,
 * plays sound 5 and removes itself through its pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallItem : SpawnItem
{
    public Transform top;
    [SerializeField]
    private int value;
    public Text valueTextComponent;

    public void Hit()
    {
        DestroyPoolInstance();
    }

    private void OnValueChange()
    {
        valueTextComponent.text = value.ToString();
    }

    /// <summary>
    /// The distance from the item's origin to its top marker, taken from that marker's local y.
    /// </summary>
    protected override float Extent
    {
        get
        {
            return top.localPosition.y;
        }
    }

    public int Value
    {
        set
        {
            // Equal values are ignored, so the label text is rewritten only when the number
            // actually changes.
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


    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Ball")
        {
            // The tag alone is not enough; the object must also carry a Ball component before any
            // balls are given.
            Ball ball = collider.gameObject.GetComponent<Ball>();
            if (ball != null)
            {
                ball.BallSnake.Give(Value);
                SoundManager.Instance.PlaySound(5);
                Hit();
            }
        }
    }
}
