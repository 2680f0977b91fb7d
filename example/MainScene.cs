using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene "main", built in code and wired as Unity's loader would. Art and sound are named blank
/// placeholders.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Registers and loads scene "main", then runs its first frame.
    /// </summary>
    public static void Load()
    {
        SceneManager.AddScene("main", Build);
        SceneManager.LoadScene("main");
        Engine.Frame();
        Engine.Frame();
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static Text MakeText(string name, Transform parent, float x, float y, string text = "")
    {
        Text textComponent = Make(name, parent, x, y).AddComponent<Text>();
        textComponent.text = text;
        return textComponent;
    }

    static Image MakeImage(string name, Transform parent, float x, float y, string spriteName = null)
    {
        Image image = Make(name, parent, x, y).AddComponent<Image>();
        image.sprite = spriteName == null ? null : MakeSprite(spriteName);
        return image;
    }

    static Sprite MakeSprite(string name)
    {
        return new Sprite { name = name };
    }

    static BoxCollider MakeCollider(GameObject gameObject, float width, float height, bool isTrigger = false)
    {
        BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(width, height, 0);
        boxCollider.isTrigger = isTrigger;
        return boxCollider;
    }

    /// <summary>
    /// Sets a serialized field, private ones too.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Build()
    {
        GameObject ads = Make("AdsController");
        ads.AddComponent<AudioSource>();
        ads.AddComponent<AdsController>();
        SoundManager soundManager = Make("SoundManager").AddComponent<SoundManager>();
        soundManager.audioSource = soundManager.gameObject.AddComponent<AudioSource>();
        soundManager.clips = new[] { "Button", "BlockHit", "GameOver", "ShieldPickup", "ShieldHit", "BallPickup" }
            .Select(name => new AudioClip { name = name }).ToArray();
        Make("ScoreManager").AddComponent<ScoreManager>();
        Make("BallManager").AddComponent<BallManager>();
        Make("BallMovementManager").AddComponent<BallMovementManager>();

        // Templates stay under an inactive root; the factories clone them.
        Transform templates = Make("Templates").transform;
        templates.gameObject.SetActive(false);
        GameObject ballObject = Make("Ball", templates);
        ballObject.tag = "Ball";
        Ball ball = ballObject.AddComponent<Ball>();
        ball.movementController = ballObject.AddComponent<BallMovementController>();
        ball.movementController.rigidbodyComponent = ballObject.AddComponent<Rigidbody>();
        MakeCollider(ballObject, 0.7f, 0.7f);
        ballObject.AddComponent<Image>();

        Block block = Make("Block", templates).AddComponent<Block>();
        block.boxCollider = MakeCollider(block.gameObject, 2.1f, 2.1f);
        block.colorImage = MakeImage("Color", block.transform, 0, 0);
        block.valueTextComponent = MakeText("Value", block.transform, 0, 0);
        Set(block, "BlockColors", Enumerable.Range(0, 6).Select(i => new HSBColor(i / 6f, 0.7f, 0.9f).ToColor()).ToArray());

        Bar bar = Make("Bar", templates).AddComponent<Bar>();
        bar.boxCollider = MakeCollider(bar.gameObject, 0.16f, 2.1f);
        bar.imageRectTransform = bar.gameObject.transform;
        bar.gameObject.AddComponent<Image>();

        BallItem ballItem = Make("BallItem", templates).AddComponent<BallItem>();
        MakeCollider(ballItem.gameObject, 0.7f, 0.7f, true);
        ballItem.top = Make("Top", ballItem.transform, 0, 0.35f).transform;
        ballItem.valueTextComponent = MakeText("Value", ballItem.transform, 0, 0.7f);
        ballItem.gameObject.AddComponent<Image>().sprite = MakeSprite("BallItem");

        BallFx ballFx = Make("BallFx", templates).AddComponent<BallFx>();
        ballFx.particleSystemComponent = ballFx.gameObject.AddComponent<ParticleSystem>();
        GameObject shield = MakeImage("Shield", templates, 0, 0, "Shield").gameObject;
        ShieldItem shieldItem = Make("ShieldItem", templates).AddComponent<ShieldItem>();
        shieldItem.boxCollider = MakeCollider(shieldItem.gameObject, 0.7f, 0.7f, true);
        shieldItem.gameObject.AddComponent<Image>().sprite = MakeSprite("ShieldItem");

        BallFactory ballFactory = Make("BallFactory").AddComponent<BallFactory>();
        ballFactory.model = ball;
        ballFactory.ballsRoot = ballFactory.transform;
        BlockFactory blockFactory = Make("BlockFactory").AddComponent<BlockFactory>();
        blockFactory.model = block;
        blockFactory.blocksRoot = blockFactory.transform;
        BarFactory barFactory = Make("BarFactory").AddComponent<BarFactory>();
        barFactory.model = bar;
        barFactory.barsRoot = barFactory.transform;
        BallItemFactory ballItemFactory = Make("BallItemFactory").AddComponent<BallItemFactory>();
        ballItemFactory.model = ballItem;
        ballItemFactory.ballItemsRoot = ballItemFactory.transform;
        BallFxFactory ballFxFactory = Make("BallFxFactory").AddComponent<BallFxFactory>();
        ballFxFactory.model = ballFxFactory.ballFxModel = ballFx;
        ballFxFactory.blockFxsRoot = ballFxFactory.transform;
        Make("Spawner").AddComponent<Spawner>().shieldItemModel = shieldItem;

        // The UI, in pixels of the 1080 x 1920 screen around its centre.
        Transform canvas = Make("Canvas").transform;
        GameObject startMenu = Make("StartMenu", canvas);
        Text bestScore = MakeText("BestScore", startMenu.transform, 0, 300);
        MakeText("Play", startMenu.transform, 0, 0, "Play");
        Image startMusic = MakeImage("ButtonMusic", startMenu.transform, -200, -400);
        Image startSound = MakeImage("ButtonSound", startMenu.transform, 200, -400);
        GameObject pauseMenu = Make("PauseMenu", canvas);
        pauseMenu.SetActive(false);
        Transform back = Make("Back", pauseMenu.transform).transform;
        MakeText("Paused", back, 0, 200, "Paused");
        Image pauseMusic = MakeImage("ButtonMusic", back, -200, -200);
        Image pauseSound = MakeImage("ButtonSound", back, 200, -200);
        GameObject gameOver = Make("GameOver", canvas);
        Text gameOverScore = MakeText("Score", gameOver.transform, 0, 200);
        Text gameOverBest = MakeText("Best", gameOver.transform, 0, 100);
        Text score = MakeText("Score", canvas, -400, 900, "0");
        Text best = MakeText("Best", canvas, 400, 900);
        GameObject shieldPanel = Make("ShieldPanel", canvas, 0, 800);
        shieldPanel.SetActive(false);
        Text shieldTime = MakeText("ShieldTime", shieldPanel.transform, 0, 0);

        GameController gameController = Make("GameController").AddComponent<GameController>();
        gameController.StartGameUI = startMenu;
        gameController.ContinueGameUI = gameOver;
        gameController.PauseGameUI = pauseMenu;
        gameController.MusicOn = MakeSprite("MusicOn");
        gameController.MusicOff = MakeSprite("MusicOff");
        gameController.SoundOn = MakeSprite("SoundOn");
        gameController.SoundOff = MakeSprite("SoundOff");
        gameController.MusicImages = new[] { startMusic, pauseMusic };
        gameController.SoundImages = new[] { startSound, pauseSound };
        gameController.ScoreTexts = new[] { score, gameOverScore };
        gameController.HighScoreTexts = new[] { best, gameOverBest };
        gameController.BestScoreUI = bestScore;
        Set(gameController, "Icon", new Texture2D(64, 64) { name = "Icon" });

        BallSnake ballSnake = Make("BallSnake").AddComponent<BallSnake>();
        ballSnake.valueTextComponent = MakeText("Count", ballSnake.transform, 0, 0.8f);
        Set(ballSnake, "ShieldObject", shield);
        Set(ballSnake, "ShieldMenu", shieldPanel);
        Set(ballSnake, "ShieldTimeText", shieldTime);
        Set(ballSnake, "SnakePart", MakeSprite("SnakePart"));
        Set(ballSnake, "SnakeHead", MakeSprite("SnakeHead"));

        GameObject cameraObject = Make("Main Camera", null, 0, 6);
        CameraAdaptSizeToKeepSameWidth adapt = cameraObject.AddComponent<CameraAdaptSizeToKeepSameWidth>();
        adapt.cameraComponent = cameraObject.AddComponent<Camera>();
        adapt.LeftBoxCollider = MakeCollider(Make("LeftWall", cameraObject.transform), 1, 1);
        adapt.RightBoxCollider = MakeCollider(Make("RightWall", cameraObject.transform), 1, 1);
        cameraObject.AddComponent<CameraFollowController>();
    }
}
