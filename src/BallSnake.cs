/*
 * Snake made of pooled balls. Only the head, balls[0], is driven by its movement controller; every
 * other ball is placed each LateUpdate along points, a trail of recorded head positions, spaced a
 * fixed distance apart. When a block is hit, the head is removed, the next ball is promoted and
 * the trail is trimmed to start at it. When no balls are left, the best score is saved and the
 * continue UI is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallSnake : MonoBehaviour
{
    private static BallSnake instance;
    private Ball mainBall;
    public Text valueTextComponent;
    [SerializeField]
    private List<Ball> balls = new List<Ball>();
    /// <summary>
    /// Trail of head positions: points[0] is always the current head, and later entries are older
    /// positions further down the body.
    /// </summary>
    private List<Vector3> points = new List<Vector3>();
    public float spacing = 0.75f;
    [SerializeField]
    private int startBallCount = 5;
    /// <summary>
    /// Minimum distance the head must move before a new trail point is recorded.
    /// </summary>
    public float trailResolution = 0.1f;
    [SerializeField]
    private GameObject ShieldObject;

    [SerializeField]
    private GameObject ShieldMenu;
    [SerializeField]
    private Text ShieldTimeText;
    private bool isShield;
    private float ShieldLifeTime;
    private int Mili;
    private int Sec;

    [SerializeField]
    private Sprite SnakePart;
    [SerializeField]
    private Sprite SnakeHead;

    private void Start()
    {
        LaunchSnake(this.transform.position);
    }

    /// <summary>
    /// Only the current head ball may hit blocks; every body ball is refused.
    /// </summary>
    public bool CanHit(Ball ball)
    {
        
        if (ball != mainBall)
        {
            return false;
        }
        return true;
    }

    private void CreateBalls()
    {
        CreateBalls(startBallCount);
    }

    /// <summary>
    /// New balls are appended at the tail with their movement controllers disabled, because
    /// UpdateSnake positions them rather than physics.
    /// </summary>
    private void CreateBalls(int ballCount)
    {
        for (int i = 0; i < ballCount; ++i)
        {
            Ball newBall = BallFactory.Instance.CreateBall();
            newBall.BallSnake = this;
            newBall.movementController.Active = false;
            balls.Add(newBall);
        }
        SetSnakeHead();
    }

    /// <summary>
    /// Head gets 1.2 scale and the head sprite; every other ball is reset to the part sprite and
    /// unit scale, since a promoted ball may previously have been the head, or vice versa.
    /// </summary>
    private void SetSnakeHead() {
        balls[0].transform.localScale = Vector3.one*1.2f;
        balls[0].GetComponent<Image>().sprite = SnakeHead;
        for (int i = 1; i < balls.Count; ++i)
        {
            balls[i].transform.localScale = Vector3.one;
            balls[i].GetComponent<Image>().sprite = SnakePart;
        }
    }

    public void Give(int ballCount)
    {
CreateBalls(ballCount);
    }
    
    /// <summary>
    /// The shield object is created only when no shield time remains; further calls just add time.
    /// It is named "Shield" so Update can find it under the head and remove it.
    /// </summary>
    public void GetShield(float ShieldTime) {
        if (ShieldLifeTime == 0) {
            GameObject s = Instantiate(ShieldObject, balls[0].transform);
            s.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            s.name = "Shield";
        }
        ShieldLifeTime += ShieldTime;
        IsShield = true;
        ShieldMenu.SetActive(true);
    }
    private void Update()
    {
        if (IsShield)
        {
            ShieldLifeTime -= Time.deltaTime;
            Sec = (int)ShieldLifeTime;
            // Sec is whole seconds and Mili is hundredths; for 3.456 s remaining the label reads
            // "03:45".
            Mili= (int)((ShieldLifeTime - Sec)*100);
            ShieldTimeText.text = string.Format("{0:00}:{1:00}", Sec, Mili);
            if (ShieldLifeTime <= 0)
            {
                // Resetting to exactly zero is what lets the next GetShield create a fresh shield
                // object.
                ShieldLifeTime = 0;
                ShieldMenu.SetActive(false);
                Destroy(balls[0].transform.Find("Shield").gameObject);
                IsShield = false;
            }
            
        }
    }
    public bool Hit(Ball ball, Block block)
    {
        if (!CanHit(ball))
        {
            return false;
        }

        // Refreshing first makes the trail include the head's latest position before that head is
        // removed.
        UpdateSnake();

        Vector3 headPosition = Vector3.zero;

        if (balls.Count > 0)
        {
            headPosition = balls[0].movementController.Position_Visual;
            balls.RemoveAt(0);

            if (balls.Count > 0)
            {
                SetSnakeHead();
            }
        }

        if (balls.Count <= 0)
        {
            // PlayerPrefs.GetInt returns 0 when the key is absent, so the first game over always
            // stores the score, provided it is above zero.
            int bestScore = PlayerPrefs.GetInt("BestScore");
            if (ScoreManager.Instance.Score  > bestScore)
            {
                PlayerPrefs.SetInt("BestScore", ScoreManager.Instance.Score);
            }

            GameController.Instance.ScoreTexts[1].text = ScoreManager.Instance.Score.ToString();
            GameController.Instance.HighScoreTexts[1].text = PlayerPrefs.GetInt("BestScore").ToString();
            SoundManager.Instance.PlaySound(2);
            GameController.Instance.ContinueGameUI.SetActive(true);
            AdsController.Instance.ShowInterstitial();

        }
        else
        {
            Vector3 newHeadPosition =
                balls[0].movementController.Position_Visual;

            // The offset points from the new head back toward the removed head; its direction is
            // used to decide which trail points now lie ahead of the new head.
            Vector3 offset =
                headPosition - newHeadPosition;

            Vector3 direction = offset.normalized;

            int numPointsToRemove = 0;
            // Counts leading points that lie beyond the new head along that direction. Since
            // numPointsToRemove is set to i rather than i+1, the last such point is kept and then
            // overwritten as the new points[0]. Example with y values: trail 5, 4.5, 4.0, 3.5 and
            // new head at 4.25 removes one point, then gives 4.25, 4.0, 3.5.
            for (int i = 0; i < points.Count; ++i)
            {
                if (Vector3.Dot(newHeadPosition - points[i], direction) >= 0)
                {
                    break;
                }

                numPointsToRemove = i;
            }

            points.RemoveRange(0, numPointsToRemove);

            
            // The promoted head takes the removed head's x, so the snake carries on in the same
            // column.
            newHeadPosition.x = headPosition.x;

            SetMainBall();
            mainBall.movementController.Position_Visual = newHeadPosition;

            
            // At most Count - 1 points were removed, so points[0] still exists here.
            points[0] = newHeadPosition;

            UpdateSnake();
        }

        return true;
    }

    private void UpdateText()
    {
        if (BallCount <= 0)
        {
            valueTextComponent.enabled = false;
        }
        else
        {
            valueTextComponent.enabled = true;
        }

        valueTextComponent.text = BallCount.ToString();

        // Moving this object onto the head keeps the ball-count label on top of the snake.
        if (MainBall != null)
        {
            this.transform.position =
                mainBall.transform.position;
        }
    }

    private void LateUpdate()
    {
        UpdateText();

        UpdateSnake();
    }

    /// <summary>
    /// Starts from empty lists, creates startBallCount balls and puts the head at the given
    /// position. The trail is then seeded with two identical points, so UpdateSnake always has a
    /// segment to walk.
    /// </summary>
    private void LaunchSnake(Vector3 position)
    {
        points.Clear();
        balls.Clear();

        CreateBalls();
        SetMainBall();

        mainBall.movementController.Position_Physical =
            position;

        points.Add(mainBall.movementController.Position_Visual);
        points.Add(points[0]);
    }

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

    /// <summary>
    /// Requires at least one ball; it registers the head with BallManager and enables the head's
    /// movement.
    /// </summary>
    private void SetMainBall()
    {
        mainBall = balls[0];
        BallManager.Instance.SetMainBall(mainBall);

        mainBall.movementController.Active = true;
    }

    /// <summary>
    /// Walks trail segments from the head backward, carrying the leftover spacing across segment
    /// ends. Example with spacing 0.75 and segments of 0.5: the first segment places nothing and
    /// leaves 0.25, the second places a ball 0.25 in and leaves 0.5, and the third places a ball at
    /// its end.
    /// </summary>
    private void UpdateSnake()
    {
        if (points.Count > 0)
        {
            points[0] =
                mainBall.movementController.Position_Visual;

            if (points.Count == 1)
            {
                points.Add(points[0]);
            }
            else if ((points[0] - points[1]).sqrMagnitude >=
                trailResolution * trailResolution)
            {
                points.Insert(1, points[0]);
            }

            int currentBallIndex = 1;
            float distanceToTravel = spacing;

            int pointIndex = 0;
            while (pointIndex < points.Count - 1)
            {
                if (currentBallIndex >= balls.Count)
                {
                    break;
                }

                Vector3 startPosition =
                    points[pointIndex];

                Vector3 endPosition =
                    points[pointIndex + 1];

                Vector3 direction =
                    endPosition - startPosition;

                float lengthOfSegment = direction.magnitude;

                // Zero-length segments, such as the two seeded launch points, are skipped so
                // normalizing never divides by zero.
                if (lengthOfSegment > 0)
                {
                    Vector3 segmentDirection =
                        direction.normalized;

                    Vector3 interpolationPosition = startPosition;
                    for (;
                        distanceToTravel <= lengthOfSegment &&
                        currentBallIndex < balls.Count;
                        ++currentBallIndex)
                    {
                        interpolationPosition +=
                            segmentDirection * distanceToTravel;

                        lengthOfSegment -=
                            distanceToTravel;

                        balls[currentBallIndex].transform.position =
                            interpolationPosition;

                        distanceToTravel =
                            spacing;
                    }

                    distanceToTravel -=
                        lengthOfSegment;
                }

                ++pointIndex;
            }

            Vector3 lastPointPosition =
                points[points.Count - 1];

            // Balls that do not fit on the recorded trail are stacked at its last point.
            for (int i = currentBallIndex; i < balls.Count; ++i)
            {
                balls[i].transform.position =
                    lastPointPosition;
            }

            // When the walk stops early, pointIndex is the end point of the segment holding the
            // last ball; every point after it is dropped, so the trail never outgrows the body.
            pointIndex++;
            if (pointIndex < points.Count)
            {
                points.RemoveRange(pointIndex, points.Count - pointIndex);
            }
        }
    }

    public int BallCount
    {
        get
        {
            return balls.Count;
        }
    }

    public static BallSnake Instance
    {
        get
        {
            return instance;
        }
    }

    public Ball MainBall
    {
        get
        {
            return mainBall;
        }
    }

    public bool IsShield
    {
        set
        {
            isShield = value;
        }
        get
        {
            return isShield;
        }
    }
}
