/*
 * xUnit tests that drive the whole game through the stub engine and check what a player would see.
 * The constructor gives each test a fresh data folder, captures console output and reloads the
 * main scene. Each test then advances Engine.Frame by hand and inspects singletons, UI objects,
 * saved prefs and the captured text. Sounds, opened URLs and share intents are checked as lines in
 * that text, because the stubs print them. Input and Variables are static and outlive a test, so
 * parallel runs are switched off by the assembly attribute and the constructor resets the fields
 * it touches.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads scene "main" as the start does, with a data folder of its own, and runs frames.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Receives all console output; tests search it for the "sound: ..." and "open url: ..." lines
    /// the stubs print.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // On Linux, .NET takes LocalApplicationData from XDG_DATA_HOME, so
        // Application.persistentDataPath and the prefs file land in a new, empty temp folder.
        // Without this, BestScore, Music and Sound would carry over between tests and runs.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(output);
        // These statics survive from earlier tests, so they are reset before the scene loads; each
        // test then begins at the menu with no pointer held.
        Variables.StartGameDirectly = false;
        Input.mouseHeld = false;
        MainScene.Load();
    }

    /// <summary>
    /// Read afresh on every use because a scene reload replaces these singletons; a reference kept
    /// from before the reload compares equal to null afterwards.
    /// </summary>
    static GameController Game
    {
        get { return GameController.Instance; }
    }

    static BallSnake Snake
    {
        get { return BallSnake.Instance; }
    }

    static Vector3 Head
    {
        get { return Snake.MainBall.movementController.Position_Visual; }
    }

    static void Run(int frames)
    {
        for (; frames > 0; --frames)
            Engine.Frame();
    }

    /// <summary>
    /// The condition is checked before each frame, so a condition that is already true runs no
    /// frames; the run fails after 6000 frames.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); ++frame)
        {
            Assert.True(frame < 6000, "timed out");
            Engine.Frame();
        }
    }

    /// <summary>
    /// StartGame(true) reloads the scene; the two frames run before any test looks up Game, Snake
    /// or blocks.
    /// </summary>
    static void StartPlaying()
    {
        Game.StartGame(true);
        Run(2);
    }

    static T[] All<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    static Block BlockAt(float x, float y)
    {
        // Uses exact float equality, and Single throws when no block, or more than one, sits
        // there. (0, 12) is in the first row, which holds 5 blocks.
        return All<Block>().Single(b => b.transform.position.x == x && b.transform.position.y == y);
    }

    static Text TextNamed(string name)
    {
        // Returns null when no such text exists, which lets the shield test check that ShieldTime
        // is gone.
        return All<Text>().SingleOrDefault(t => t.gameObject.name == name);
    }

    [Fact]
    public void LaunchShowsTheMenuWithTimeFrozen()
    {
        // With a fresh folder the best score is 0, Music and Sound read 1, and time is frozen at
        // the menu.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.StartGameUI.activeSelf);
        Assert.False(Game.ContinueGameUI.activeSelf);
        Assert.Equal("BestScore:0", Game.BestScoreUI.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, Game.Background.volume);
        Assert.Equal("SoundOn", Game.SoundImages[1].sprite.name);

        // Saves a best score and reloads the scene to check that the menu reads the stored value.
        PlayerPrefs.SetInt("BestScore", 7);
        MainScene.Load();
        Assert.Equal("BestScore:7", Game.BestScoreUI.text);
    }

    [Fact]
    public void StartGameInPlaceAndByReload()
    {
        GameController first = Game;
        // StartGame(false) plays in the same scene, whereas StartPlaying reloads it, so the
        // controller kept in first is destroyed by then.
        Game.StartGame(false);
        Assert.False(Game.StartGameUI.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("0", Game.HighScoreTexts[0].text);

        StartPlaying();
        Assert.True(first == null);
        Assert.False(Game.StartGameUI.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Variables.StartGameDirectly);
        Run(60);
        Assert.InRange(Head.y, 4.5f, 6);
        Assert.Equal("5", TextNamed("Count").text);
        Assert.Contains("sound: Button", output.ToString());
    }

    [Fact]
    public void SteeringMovesTheHeadToTheWallWithTheBodyTrailing()
    {
        StartPlaying();
        float cameraY = Camera.main.transform.position.y;
        // An x of 1080 is the right edge of the stub's 1080-wide screen, so holding the pointer
        // there steers right.
        Input.mousePosition = new Vector3(1080, 0, 0);
        Input.mouseHeld = true;
        Run(60);

        // The head stops at x 5.05 to within two decimals. The five balls, ordered from the top
        // down, each stay 0.75 from the next.
        Assert.Equal(5.05f, Head.x, 2);
        Ball[] balls = All<Ball>().OrderByDescending(b => b.transform.position.y).ToArray();
        Assert.Equal(5, balls.Length);
        for (int i = 1; i < balls.Length; ++i)
            Assert.Equal(0.75f, (balls[i - 1].transform.position - balls[i].transform.position).magnitude, 2);
        Assert.True(Camera.main.transform.position.y > cameraY + 2);
    }

    [Fact]
    public void BlockHitFromBelowCostsTheHeadAndScoresOne()
    {
        StartPlaying();
        Block side = BlockFactory.Instance.CreateBlock();
        // Puts a value-3 block beside the route, one unit above the head at x 1.5. After 15 frames
        // the head stops at x 0.1, and the block and ball count are unchanged.
        side.transform.position = new Vector3(1.5f, Head.y + 1, 0);
        side.Value = 3;
        Input.mousePosition = new Vector3(1080, 0, 0);
        Input.mouseHeld = true;
        Run(15);
        Assert.Equal(0.1f, Head.x, 3);
        Assert.Equal(5, Snake.BallCount);
        Assert.Equal(3, side.Value);
        // An x of 540 is the screen's centre, which steers back to the middle.
        Input.mousePosition = new Vector3(540, 0, 0);

        Block block = BlockAt(0, 12);
        block.Value = 3;
        // Waits for the hit sound instead of a fixed frame count. The first hit takes a ball (5 to
        // 4), lowers the block from 3 to 2, scores 1 and clears CanHit. Ten frames later a second
        // hit gives 3 balls and a block value of 1.
        RunUntil(() => output.ToString().Contains("sound: BlockHit"));
        Assert.Equal(4, Snake.BallCount);
        Assert.Equal(2, block.Value);
        Assert.Equal("1", Game.ScoreTexts[0].text);
        Assert.False(BallMovementManager.Instance.CanHit);
        Run(10);
        Assert.Equal(3, Snake.BallCount);
        Assert.Equal(1, block.Value);
    }

    [Fact]
    public void LosingTheHeadMidTurnKeepsTheNewHeadInTheOldOnesColumn()
    {
        StartPlaying();
        BlockAt(0, 12).Value = 3;
        // Waits until the head is just below the block at y 12, then steers slightly right (620 of
        // 1080), so the head is moving sideways when it is lost.
        RunUntil(() => Head.y > 10.2f);
        Input.mousePosition = new Vector3(620, 0, 0);
        Input.mouseHeld = true;
        Ball lost = Snake.MainBall;
        RunUntil(() => Snake.BallCount == 4);
        // The new head takes the lost head's exact x. Ten frames later it leads the line, and the
        // next ball trails more than 0.3 to its left.
        Assert.Equal(lost.transform.position.x, Head.x);
        Run(10);
        Ball[] balls = All<Ball>().OrderByDescending(b => b.transform.position.y).ToArray();
        Assert.Equal(Snake.MainBall, balls[0]);
        Assert.True(balls[1].transform.position.x < Head.x - 0.3f);
    }

    [Fact]
    public void BallPickupGrowsTheSnake()
    {
        StartPlaying();
        BallItem item = BallItemFactory.Instance.CreateBallItem();
        item.transform.position = new Vector3(0, 3, 0);
        // A value of 3 on a snake of 5 balls gives the 8 that is asserted.
        item.Value = 3;
        Run(40);
        Assert.Equal(8, Snake.BallCount);
        Assert.False(item.gameObject.activeSelf);
        Assert.Contains("sound: BallPickup", output.ToString());
    }

    [Fact]
    public void ShieldClearsBlocksAtOnceUntilItsTimeRunsOut()
    {
        StartPlaying();
        // Copies the first spawner's shield model and places it on the route at y 3.
        ShieldItem item = UnityEngine.Object.Instantiate(All<Spawner>()[0].shieldItemModel);
        item.transform.position = new Vector3(0, 3, 0);
        Run(40);
        Assert.True(Snake.IsShield);
        // The timer shows two-digit minutes beginning with 0, a colon, then two-digit seconds.
        Assert.Matches(@"^0\d:\d\d$", TextNamed("ShieldTime").text);
        Assert.Contains("sound: ShieldPickup", output.ToString());
        // The picked-up item is destroyed, not just hidden, so it compares equal to null.
        Assert.True(item == null);

        Block block = BlockAt(0, 12);
        // Under the shield a value-7 block goes in one contact. Score rises by the full 7 and the
        // snake keeps all 5 balls.
        block.Value = 7;
        RunUntil(() => !block.gameObject.activeSelf);
        Assert.Equal(7, ScoreManager.Instance.Score);
        Assert.Equal(5, Snake.BallCount);
        Assert.Contains("sound: ShieldHit", output.ToString());
        // Exactly one BallFx exists after the hit, and it switches off within 61 frames.
        BallFx fx = Assert.Single(All<BallFx>());
        Run(61);
        Assert.False(fx.gameObject.activeSelf);

        // Once the shield ends, both its ShieldTime text and the Shield child of the head are
        // removed.
        RunUntil(() => !Snake.IsShield);
        Assert.Null(TextNamed("ShieldTime"));
        Assert.Null(Snake.MainBall.transform.Find("Shield"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1000)]
    public void GameOverSavesTheBestScoreOnlyWhenBeaten(int best)
    {
        PlayerPrefs.SetInt("BestScore", best);
        StartPlaying();
        RunUntil(() => Snake.BallCount == 0);
        int score = ScoreManager.Instance.Score;
        // A 5-ball snake loses one ball per block hit and scores one each time, so its score
        // reaches at least 5 before the count hits 0.
        Assert.True(score >= 5);
        Assert.Equal(Math.Max(best, score), PlayerPrefs.GetInt("BestScore"));
        Assert.True(Game.ContinueGameUI.activeSelf);
        Assert.Equal(score.ToString(), Game.ScoreTexts[1].text);
        Assert.Equal(Math.Max(best, score).ToString(), Game.HighScoreTexts[1].text);
        Assert.Contains("sound: GameOver", output.ToString());
        Assert.Contains("interstitial", output.ToString());
    }

    [Fact]
    public void PauseSlidesThePanelInAndFreezesUntilContinue()
    {
        StartPlaying();
        Game.ButtonPause();
        // Forty frames let the pause panel's Back child reach anchoredPosition zero while
        // timeScale is 0.
        Run(40);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.PauseGameUI.activeSelf);
        Assert.Equal(Vector2.zero, ((RectTransform)Game.PauseGameUI.transform.Find("Back")).anchoredPosition);

        Game.ButtonContinue();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.PauseGameUI.activeSelf);
    }

    [Fact]
    public void HomeFromPauseAndFromGameOver()
    {
        StartPlaying();
        Game.ButtonPause();
        Run(40);
        Game.ButtonPauseHome();
        Run(40);
        Assert.True(Game.StartGameUI.activeSelf);
        // Forty frames let the menu finish scaling to one after each way home.
        Assert.Equal(Vector3.one, Game.StartGameUI.transform.localScale);
        Assert.False(Game.PauseGameUI.activeSelf);
        Assert.Equal(0, Time.timeScale);

        StartPlaying();
        RunUntil(() => Snake.BallCount == 0);
        Game.ButtonHome();
        Run(40);
        Assert.True(Game.StartGameUI.activeSelf);
        Assert.Equal(Vector3.one, Game.StartGameUI.transform.localScale);
        Assert.False(Game.ContinueGameUI.activeSelf);
    }

    [Fact]
    public void ReplayReloadsAtOnceAndRestartAfterAFifthOfASecond()
    {
        StartPlaying();
        Run(30);
        GameController played = Game;
        // Replay reloads the scene within a single frame.
        Game.ButtonReplay();
        Run(1);
        Assert.True(played == null);
        Assert.False(Game.StartGameUI.activeSelf);
        Assert.Equal(1, Time.timeScale);

        played = Game;
        // Restart leaves the old controller alive after 10 frames and destroys it by frame 15.
        // Called from pause, it reloads within 2 frames and sets timeScale back to 1.
        Game.ButtonRestart();
        Run(10);
        Assert.True(played != null);
        Run(5);
        Assert.True(played == null);
        Assert.False(Game.StartGameUI.activeSelf);

        Game.ButtonPause();
        Run(40);
        played = Game;
        Game.ButtonRestart();
        Run(2);
        Assert.True(played == null);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MusicSwitchFlipsIconsSettingAndVolume()
    {
        Game.ButtonMusic();
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, Game.Background.volume);
        // Every music icon switches, not just the first.
        Assert.All(Game.MusicImages, image => Assert.Equal("MusicOff", image.sprite.name));
        Game.ButtonMusic();
        Assert.Equal(1, Game.Background.volume);
        Assert.Equal("MusicOn", Game.MusicImages[0].sprite.name);
    }

    [Fact]
    public void SoundSwitchSilencesTheSounds()
    {
        Game.ButtonSound();
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.All(Game.SoundImages, image => Assert.Equal("SoundOff", image.sprite.name));
        // Clears the captured text so that only ButtonRate's output is checked; with sound off it
        // prints no "sound:" line.
        output.GetStringBuilder().Clear();
        Game.ButtonRate();
        Assert.DoesNotContain("sound:", output.ToString());
    }

    [Fact]
    public void RateOpensTheGamesAddress()
    {
        Game.ButtonRate();
        Assert.Contains("open url: http://share.example/snakemake", output.ToString());
    }

    [Fact]
    public void ShareWritesTheIconOnceAndSendsTextWithImage()
    {
        string path = Path.Combine(Application.persistentDataPath, "1.png");
        Game.ButtonHomeShare();
        // The first four bytes of any PNG file are 0x89 followed by "PNG".
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(path).Take(4));
        Assert.Contains("startActivity: android.content.Intent() setAction(android.content.Intent.ACTION_SEND) " +
            "putExtra(android.content.Intent.EXTRA_TEXT, Hay! This is Amazing", output.ToString());
        Assert.Contains("EXTRA_STREAM, android.net.Uri.fromFile(java.io.File(" + path + "))", output.ToString());

        // Overwrites the icon with text to show that a second share keeps an existing file. The
        // saved best score of 4 appears in the share message.
        File.WriteAllText(path, "kept");
        PlayerPrefs.SetInt("BestScore", 4);
        Game.ButtonContinueShare();
        Assert.Equal("kept", File.ReadAllText(path));
        Assert.Contains("Can you beat my High Score 4", output.ToString());
    }

    [Fact]
    public void SpawnerLaysRowsAheadAndReusesPassedItems()
    {
        StartPlaying();
        Block[] firstRow = All<Block>().Where(b => b.transform.position.y == 12).ToArray();
        // Five blocks share the first row at y 12.
        Assert.Equal(5, firstRow.Length);
        BallItem[] firstItems = All<BallItem>();
        // A shield lasting 100 keeps the snake alive through 900 frames. By then first-row blocks
        // and first items are active again above y 30, so passed objects are reused. Every spawned
        // item stays within 11 units below the camera.
        Snake.GetShield(100);
        Run(900);
        Assert.Contains(firstRow, b => b.gameObject.activeSelf && b.transform.position.y > 30);
        Assert.Contains(firstItems, i => i.gameObject.activeSelf && i.transform.position.y > 30);
        Assert.All(All<SpawnItem>(), i => Assert.True(i.transform.position.y > Camera.main.transform.position.y - 11));
    }

    [Fact]
    public void HsbColorConvertsBothWays()
    {
        HSBColor orange = new HSBColor(new Color(1, 0.5f, 0));
        // For r 1, g 0.5, b 0 the hue is (0.5 − 0)/(1 − 0) × 60 = 30 degrees, stored as 30/360;
        // saturation and brightness are 1.
        Assert.Equal(30 / 360f, orange.h, 3);
        Assert.Equal(1, orange.s);
        Assert.Equal(1, orange.b);
        Color back = orange.ToColor();
        // The struct's default equality compares every field exactly, so the round trip must give
        // back the same floats.
        Assert.Equal(new Color(1, 0.5f, 0), back);
    }

    [Fact]
    public void HsbColorBlackGreyAndHueWrap()
    {
        HSBColor black = HSBColor.RGB2HSB(new Color(0, 0, 0, 0.5f));
        // Black keeps its alpha of 0.5 while hue, saturation and brightness are all 0. Grey has
        // saturation 0 and brightness 0.5.
        Assert.Equal(new HSBColor(0, 0, 0, 0.5f), black);
        HSBColor grey = HSBColor.RGB2HSB(new Color(0.5f, 0.5f, 0.5f));
        Assert.Equal(new HSBColor(0, 0, 0.5f), grey);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), grey.ToColor());
        HSBColor pink = HSBColor.RGB2HSB(new Color(1, 0, 0.5f));
        // For r 1, g 0, b 0.5 the hue is (0 − 0.5)/1 × 60 = −30 degrees, which wraps to 330.
        Assert.Equal(330 / 360f, pink.h, 4);
        Assert.Equal(new Color(1, 0, 0.5f), pink.ToColor());
        // A hue of 1.5, outside 0 to 1, gives black here rather than wrapping.
        Assert.Equal(new Color(0, 0, 0), new HSBColor(1.5f, 1, 1).ToColor());
    }
}
