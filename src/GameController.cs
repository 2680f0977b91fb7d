/*
 * Drives the menu, pause and share flow of a Unity scene, and converts colors between RGB and HSB.
 * GameController keeps the music and sound toggles in PlayerPrefs and holds play frozen with
 * Time.timeScale until a start. To restart, it reloads the "main" scene with
 * Variables.StartGameDirectly set, so the fresh scene skips its start menu. Pause and home panels
 * are animated by iTween while time runs at 0.0001, then time is set to zero. HSBColor converts
 * between Unity Color and hue, saturation and brightness, each kept in 0 to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System.IO;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only, so a second GameController in the scene leaves the first as
    /// Instance.
    /// </summary>
    private static GameController instance;
    public static GameController Instance
    {
        get
        {
            if (instance != null) return instance;
            else return null;
        }
    }

    public GameObject StartGameUI;
    public GameObject ContinueGameUI;
    public GameObject PauseGameUI;
    public Sprite MusicOn;
    public Sprite MusicOff;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image[] MusicImages;
    public Image[] SoundImages;
    public Text[] ScoreTexts;
    public Text[] HighScoreTexts;
    public Text BestScoreUI;
    [SerializeField] Texture2D Icon = null;
    public AudioSource Background;

    void Awake()
    {
        if (instance == null)
            instance = this;

        // Only the "Music" key is checked, so both prefs are seeded to 1 on a first run and left
        // alone afterwards.
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.Save();

        }
        // Replaces any AudioSource assigned in the inspector with the one on the object named
        // "AdsController"; the int pref 0 or 1 maps directly to silent or full volume.
        Background = GameObject.Find("AdsController").GetComponent<AudioSource>();
        Background.volume = PlayerPrefs.GetInt("Music");

        UpdateUI();

    }
    void UpdateUI()
    {
        // SoundImages is indexed with the MusicImages count, so it must have at least as many
        // entries.
        for (int i = 0; i < MusicImages.Length; i++)
        {
            MusicImages[i].sprite = PlayerPrefs.GetInt("Music") == 1 ? MusicOn : MusicOff;
            SoundImages[i].sprite = PlayerPrefs.GetInt("Sound") == 1 ? SoundOn : SoundOff;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // A time scale of 0 keeps the game still behind the start menu until StartGame or
        // GameStart sets it to 1.
        Time.timeScale = 0;
        StartGameUI.SetActive(true);
        BestScoreUI.gameObject.SetActive(true);
        ContinueGameUI.SetActive(false);
        int bst = PlayerPrefs.GetInt("BestScore");
        BestScoreUI.text = "BestScore:" + bst.ToString();
        // Set by ContinueGame before a reload, so the reloaded scene starts play at once instead
        // of waiting on the menu.
        if (Variables.StartGameDirectly)
            StartGame(false);
    }
    public void StartGame(bool Animate)
    {
        SoundManager.Instance.PlaySound(0);
        HighScoreTexts[0].text = PlayerPrefs.GetInt("BestScore").ToString();
        // With Animate true, the start goes through a scene reload and the reloaded Start calls
        // back here with false.
        if (Animate)
            ContinueGame();
        else
        {
            StartGameUI.SetActive(false);
            GameStart();
        }
    }

    void GameStart()
    {
        Time.timeScale = 1;
        // Clearing the flag means a later normal scene load shows the start menu again.
        Variables.StartGameDirectly = false;
    }


    public void ContinueGame()
    {
        Variables.StartGameDirectly = true;
        SceneManager.LoadScene("main");
    }

    public void ButtonMusic()
    {
        SoundManager.Instance.PlaySound(0);
        PlayerPrefs.SetInt("Music", PlayerPrefs.GetInt("Music") == 1 ? 0 : 1);
        PlayerPrefs.Save();
        Background.volume = PlayerPrefs.GetInt("Music");
        UpdateUI();
    }
    public void ButtonSound()
    {
        SoundManager.Instance.PlaySound(0);
        PlayerPrefs.SetInt("Sound", PlayerPrefs.GetInt("Sound") == 1 ? 0 : 1);
        PlayerPrefs.Save();
        UpdateUI();
    }

    public void ButtonHome()
    {
        SoundManager.Instance.PlaySound(0);
        // The panel starts at zero scale and grows to full size over 0.5 s; the game-over panel is
        // hidden only when that growth ends.
        StartGameUI.transform.localScale = Vector3.zero;
        StartGameUI.SetActive(true);
        iTween.ScaleTo(StartGameUI, Vector3.one, 0.5f);
        Invoke("DesableGameover", 0.5f);

    }

    void DesableGameover()
    {
        ContinueGameUI.SetActive(false);
    }
    public void ButtonPauseHome()
    {
        SoundManager.Instance.PlaySound(0);
        StartGameUI.transform.localScale = Vector3.zero;
        StartGameUI.SetActive(true);
        Time.timeScale = 0.0001f;
        // The time scale is set to 0.0001 first so iTween still moves the panel. Multiplying by it
        // turns half a second of real time into scaled time: 0.5 * 0.0001 = 0.00005 scaled
        // seconds, which is about 0.5 s on the clock. Invoke runs on scaled time too.
        iTween.ScaleTo(StartGameUI, Vector3.one, 0.5f * Time.timeScale);
        Invoke("DesablePauseUI", 0.5f * Time.timeScale);
    }
    void DesablePauseUI()
    {
        PauseGameUI.SetActive(false);
        // Once the home panel has finished scaling in, time is frozen fully again.
        Time.timeScale = 0f;
    }

    public void ButtonPause()
    {
        SoundManager.Instance.PlaySound(0);
        // Time must move a little for iTween to run, so 0.0001 is used instead of 0; the tween
        // time is scaled the same way as in ButtonPauseHome.
        Time.timeScale = 0.0001f;
        // Places the panel's "Back" child 1250 units up so it can slide down to the centre.
        PauseGameUI.transform.Find("Back").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1250);
        PauseGameUI.SetActive(true);

        // Each tween step passes the current Vector2 to UpdatePauseGameUI, easeOutBack overshoots
        // slightly before settling at (0, 0), and PauseGame then stops time.
        iTween.ValueTo(PauseGameUI.transform.Find("Back").gameObject,
                       iTween.Hash("from", PauseGameUI.transform.Find("Back").GetComponent<RectTransform>().anchoredPosition,
                                   "to", new Vector2(0, 0f),
                                   "time", 0.5f * Time.timeScale, "easetype", iTween.EaseType.easeOutBack,
                                   "onupdatetarget", this.gameObject,
                                   "onupdate", "UpdatePauseGameUI",
                                   "oncompletetarget", this.gameObject,
                                   "oncomplete", "PauseGame"));


    }

    public void UpdatePauseGameUI(Vector2 Pos)
    {
        PauseGameUI.transform.Find("Back").GetComponent<RectTransform>().anchoredPosition = Pos;
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;

    }
    public void ButtonRate()
    {
        SoundManager.Instance.PlaySound(0);
        Application.OpenURL("http://share.example/snakemake");

    }

    public void ButtonContinue()
    {
        SoundManager.Instance.PlaySound(0);
        PauseGameUI.SetActive(false);
        // Resumes at normal speed from either the 0 or the 0.0001 pause state.
        Time.timeScale = 1f;
    }

    public void ButtonReplay()
    {
        SoundManager.Instance.PlaySound(0);
        ContinueGame();
    }

    public void ButtonRestart()
    {
        SoundManager.Instance.PlaySound(0);
        // The delay scales with the current time scale, so at normal speed the reload runs 0.2 s
        // after the click sound.
        Invoke("ContinueGame",0.2f * Time.timeScale);
    }
    public void ButtonHomeShare()
    {
        // The icon file is written only when it is missing, so later shares reuse the existing
        // "1.png" even if Icon changes.
        string filePath = Path.Combine(Application.persistentDataPath,"1.png");
        if(!File.Exists(filePath))
        {
             File.WriteAllBytes(filePath, Icon.EncodeToPNG());
        }
       

        string ShareMsg = "Hay! This is Amazing Snake Game. SNAKE MAKE \n "+ "http://share.example/snakemake";

        AndroidShareWithImage(ShareMsg, filePath);
    }
    public void ButtonContinueShare()
    {

        string filePath = Path.Combine(Application.persistentDataPath,"1.png");
        if(!File.Exists(filePath))
        {
             File.WriteAllBytes(filePath, Icon.EncodeToPNG());
        }
        // The saved best score is put in place of {0} in the message.
        string ShareMsg = string.Format("Hi! Can you beat my High Score {0} in game SNAKE MAKE? \n " 
                                               + "http://share.example/snakemake", PlayerPrefs.GetInt("BestScore"));

        AndroidShareWithImage(ShareMsg, filePath);
    }
    /// <summary>
    /// "__Internal" binds to a native function linked into the app itself, not to a separate
    /// library.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_TAG_ShareTextWithImage")]
    static extern void _TAG_ShareTextWithImage(string iosPath, string message);
    void IOSShareWithImage(string ShareMsg, string path )
    {
        Debug.Log("IOS Social share with Image");
        // The native function takes the path first and the message second, the reverse of this
        // method's parameters.
        _TAG_ShareTextWithImage(path, ShareMsg);
    }
    void AndroidShareWithImage(string ShareMsg, string path)
    {
        Debug.Log("Android Social Share with Image");

        var Intentclass = new AndroidJavaClass("android.content.Intent");
        var intentObject = new AndroidJavaObject("android.content.Intent");
        // Builds an ACTION_SEND intent; each Call<AndroidJavaObject> here only configures the same
        // intent, and its return value is discarded.
        intentObject.Call<AndroidJavaObject>("setAction", Intentclass.GetStatic<string>("ACTION_SEND"));

        var uriClass = new AndroidJavaClass("android.net.Uri");
        var fileObject = new AndroidJavaObject("java.io.File", path);
        // Builds a file-scheme Uri from the path for the EXTRA_STREAM attachment.
        var imageuri = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

        intentObject.Call<AndroidJavaObject>("putExtra", Intentclass.GetStatic<string>("EXTRA_TEXT"), ShareMsg);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");


        bool fileExist = fileObject.Call<bool>("exists");

        Debug.Log("File exist : " + fileExist);
        // The image is attached only when Java sees the file, so a missing file still shares the
        // text alone.
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", Intentclass.GetStatic<string>("EXTRA_STREAM"), imageuri);
        }

        var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The intent is launched from the Unity player's current activity.
        var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);

    }

}
/// <summary>
/// Holds hue, saturation and brightness plus alpha, with hue stored as a fraction of a full turn so
/// every field lies in 0 to 1.
/// </summary>
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public HSBColor(float h, float s, float b)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = 1f;
    }

    public HSBColor(Color col)
    {
        HSBColor temp = RGB2HSB(col);
        h = temp.h;
        s = temp.s;
        b = temp.b;
        a = temp.a;
    }

    public static HSBColor RGB2HSB(Color color)
    {
        HSBColor temp = new HSBColor(0f, 0f, 0f, color.a);

        float r = color.r;
        float g = color.g;
        float b = color.b;

        float max = Mathf.Max(r, Mathf.Max(g, b));

        // A black input returns all zeros with its alpha, which also avoids dividing by max in the
        // saturation step.
        if (max <= 0){return temp;}
       

        float min = Mathf.Min(r, Mathf.Min(g, b));
        float dif = max - min;

        // The hue comes from whichever channel is largest, in 60-degree sectors. For example,
        // (0.5, 1, 0) has green as max, min 0 and dif 1, so h = (0 − 0.5) · 60 + 120 = 90, giving
        // a stored hue of 0.25, s 1 and b 1.
        if (max > min)
        {
            if (g == max)
            {
                temp.h = (b - r) / dif * 60f + 120f;
            }
            else if (b == max)
            {
                temp.h = (r - g) / dif * 60f + 240f;
            }
            else if (b > g)
            {
                temp.h = (g - b) / dif * 60f + 360f;
            }
            else
            {
                temp.h = (g - b) / dif * 60f;
            }
            if (temp.h < 0)
            {
                temp.h = temp.h + 360f;
            }
        }
        else
        {
            temp.h = 0;
        }

        temp.h *= 1f / 360f;
        temp.s = dif / max;
        temp.b = max;

        return temp;
    }

    public static Color HSB2RGB(HSBColor hsbColor)
    {
        float r = hsbColor.b;
        float g = hsbColor.b;
        float b = hsbColor.b;


        // Zero saturation leaves all three channels at the brightness, which is a grey.
        if (hsbColor.s != 0)
        {
            float max = hsbColor.b;
            float dif = hsbColor.b * hsbColor.s;

           
            float min = hsbColor.b - dif;

            // Tracing the earlier example back, h 0.25 becomes 90 degrees, max 1, dif 1 and min 0,
            // so the second branch gives r = −(90 − 120) / 60 = 0.5, g 1 and b 0.
            float h = hsbColor.h * 360f;

            if (h < 60f)
            {
                r = max;
                g = h * dif / 60f + min;
                b = min;
            }
            else if (h < 120f)
            {
                r = -(h - 120f) * dif / 60f + min;
                g = max;
                b = min;
            }
            else if (h < 180f)
            {
                r = min;
                g = max;
                b = (h - 120f) * dif / 60f + min;
            }
            else if (h < 240f)
            {
                r = min;
                g = -(h - 240f) * dif / 60f + min;
                b = max;
            }
            else if (h < 300f)
            {
                r = (h - 240f) * dif / 60f + min;
                g = min;
                b = max;
            }
            else if (h <= 360f)
            {
                r = max;
                g = min;
                b = -(h - 360f) * dif / 60 + min;
            }
            else
            {
                r = 0;
                g = 0;
                b = 0;
            }
        }

        // The clamp keeps every channel inside 0 to 1, even when the inputs are out of range.
        return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), hsbColor.a);
    }

    public Color ToColor()
    {
        return HSB2RGB(this);
    }

    public override string ToString()
    {
        // Alpha is left out of the text.
        return "H:" + h + " S:" + s + " B:" + b;
    }

    
}
