using UnityEngine;

/// <summary>
/// Lays rows ahead of the camera's view as it climbs, rowSpacing apart: a line of numbered blocks in
/// the view's columns, then above it bars on column edges, a ball pickup and now and then a shield
/// pickup.
/// </summary>
public class Spawner : MonoBehaviour
{
    public ShieldItem shieldItemModel;
    public float width = 10.8f;
    public int columns = 5;
    public float rowSpacing = 8f;
    public float firstRowY = 12f;
    public int maxBlockValue = 10;
    public int maxBallItemValue = 6;
    public int shieldEveryRows = 4;
    private float nextRowY;
    private int rowCount;

    private void Start()
    {
        nextRowY = firstRowY;
    }

    private void Update()
    {
        Camera mainCamera = Camera.main;
        // Keeps one row laid beyond the top of the view.
        while (nextRowY < mainCamera.transform.position.y + mainCamera.orthographicSize + rowSpacing)
        {
            LayRow(nextRowY);
            nextRowY += rowSpacing;
            ++rowCount;
        }
    }

    /// <summary>
    /// Every other line of blocks fills all columns, so a snake that holds still meets a block.
    /// </summary>
    private void LayRow(float y)
    {
        float columnWidth = width / columns;
        int ballItemColumn = Random.Range(0, columns);
        int shieldItemColumn = rowCount % shieldEveryRows == shieldEveryRows - 1 ? (ballItemColumn + 2) % columns : -1;
        for (int i = 0; i < columns; ++i)
        {
            float x = (i + 0.5f) * columnWidth - width * 0.5f;
            if (rowCount % 2 == 0 || Random.value < 0.5f)
            {
                Block block = BlockFactory.Instance.CreateBlock();
                block.transform.position = new Vector3(x, y, 0);
                block.Value = Random.Range(1, maxBlockValue);
            }

            if (i > 0 && Random.value < 0.3f)
            {
                Bar bar = BarFactory.Instance.CreateBar();
                bar.Height = Random.Range(1f, rowSpacing - columnWidth);
                bar.transform.position = new Vector3(x - columnWidth * 0.5f, y + (columnWidth + bar.Height) * 0.5f, 0);
            }

            Vector3 itemPosition = new Vector3(x, y + rowSpacing * 0.5f, 0);
            if (i == ballItemColumn)
            {
                BallItem ballItem = BallItemFactory.Instance.CreateBallItem();
                ballItem.transform.position = itemPosition;
                ballItem.Value = Random.Range(1, maxBallItemValue);
            }
            else if (i == shieldItemColumn)
            {
                Instantiate(shieldItemModel).transform.position = itemPosition;
            }
        }
    }
}
