/*
 * Singleton pool of Bar objects parented under barsRoot, each given a random tint from a fixed
 * palette whenever it is handed out.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarFactory : Pool<Bar>
{
    public Transform barsRoot;

    private static BarFactory instance;

    /// <summary>
    /// Eight built-in colors; the int overload of Random.Range excludes its maximum, so the index
    /// covers 0 to 7.
    /// </summary>
    private Color[] BarColors = new Color[] { Color.white, Color.blue, Color.cyan, Color.gray, Color.green, Color.magenta, Color.red, Color.yellow };
    /// <summary>
    /// Only the first instance registers and runs base.Awake; any later copy warns and destroys
    /// itself.
    /// </summary>
    protected override void Awake()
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

        base.Awake();
    }

    public Bar CreateBar()
    {
        Bar newBar = CreatePoolInstance();
        newBar.transform.SetParent(barsRoot, false);
        // The tint is reapplied on every creation because a reused bar would otherwise keep its
        // previous color.
        newBar.GetComponent<Image>().color = BarColors[Random.Range(0, BarColors.Length)];
        return newBar;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static BarFactory Instance
    {
        get
        {
            return instance;
        }
    }
}
