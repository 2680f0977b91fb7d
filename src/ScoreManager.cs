using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    private static ScoreManager instance;

    private int score;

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
    /// Shows the new score in the in-game score text.
    /// </summary>
    public void AddScore(int value)
    {
        score += value;
        GameController.Instance.ScoreTexts[0].text = score.ToString();
    }

    public static ScoreManager Instance
    {
        get
        {
            return instance;
        }
    }

    public int Score
    {
        get
        {
            return score;
        }
    }
}
