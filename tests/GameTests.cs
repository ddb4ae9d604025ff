/*
 * Plays the game end to end through Program.Run, and the constructor loads a fresh game scene
 * before every test. Helpers find objects by tag or type, put the ball on a set straight path, or
 * spawn a bonus prefab just above the paddle. Assertions read engine state and the console text
 * where sounds are printed. Random.InitState fixes the chance rolls where a test depends on them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each feature of the game and the rules they rest on, played through the example's scenes.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Captures console output, where the AudioSource prints its sound lines, so tests can look for
    /// them.
    /// </summary>
    private readonly StringWriter printed = new StringWriter();

    /// <summary>
    /// Time.timeScale is static, and a test that pauses leaves it at 0, so it is reset before Start
    /// reloads scene 1. The Host, Input and Time are shared statics, which is why tests run one at
    /// a time.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(printed);
        Time.timeScale = 1;
        Program.Start();
    }

    private static GameObject Ball => GameObject.FindGameObjectWithTag("Ball");

    private static Transform Paddle => GameObject.FindGameObjectWithTag("Paddle").transform;

    private static Vector2 Velocity => Ball.GetComponent<Rigidbody2D>().velocity;

    private static T Find<T>() where T : Object => Object.FindAnyObjectByType<T>();

    private static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    private static void Run(params string[] commands) => Array.ForEach(commands, c => Program.Run(c));

    /// <summary>
    /// Sets the ball flying from a given point, straight up or down, then runs five frames (wait
    /// 0.1) for the hit or bounce to happen.
    /// </summary>
    private static void Fly(Vector3 from, float speedY)
    {
        Ball.GetComponent<BallMovement>().isActive = true;
        Ball.transform.position = from;
        Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, speedY);
        Run("wait 0.1");
    }

    /// <summary>
    /// The ball starts 0.5 below the brick's centre moving up at 5. Half heights of 0.25 and 0.15
    /// meet at 0.4, so it reaches the brick in the second frame.
    /// </summary>
    private static void Hit(GameObject brick) => Fly(brick.transform.position + new Vector3(0, -0.5f), 5);

    /// <summary>
    /// Bonus indexes follow the order in Scenes: 0 HP, 1 DoubleBall, 2 Extension. y -3 lies just
    /// above the paddle at -4.
    /// </summary>
    private static void Drop(int bonus, float x)
    {
        Object.Instantiate(Tagged("Brick")[0].GetComponent<Brick>().bonuses[bonus], new Vector3(x, -3), Quaternion.identity);
    }

    [Fact]
    public void StartHoldsOneBallOverThePaddleWithLevelOneAndThreeHearts()
    {
        Assert.False(Assert.Single(Tagged("Ball")).GetComponent<BallMovement>().isActive);
        Assert.Equal(Paddle.position.y + 1, Ball.transform.position.y);
        Assert.Equal((0, 3), (Find<LevelManager>().CurrentLevelId, Find<HPController>().CurrentHp));
    }

    [Fact]
    public void PaddleFollowsTheMouseHalfItsWidthInsideTheScreen()
    {
        // Screen x 300 of 1200 maps to world -5, since the camera's half width is 10. Screen x 0
        // would give -10, but the paddle stops at -9, keeping its half width of 1 inside the
        // screen.
        Run("mouse 300", "wait 1");
        Assert.Equal(-5, Paddle.position.x, 2);
        Run("mouse 0", "wait 2");
        Assert.Equal(-9, Paddle.position.x, 2);
    }

    [Fact]
    public void HeldBallFollowsThePaddleAndAClickLaunchesItUnlessPaused()
    {
        Run("mouse 900", "wait 1");
        Assert.Equal(Paddle.position.x, Ball.transform.position.x);
        // While paused, the click does not launch the ball.
        Run("pause", "click");
        Assert.False(Ball.GetComponent<BallMovement>().isActive);
        Run("resume", "click");
        Assert.Equal(new Vector2(0, 5), Velocity);
    }

    [Fact]
    public void BallKeepsItsSpeedTurnsAStraightPathAndLeavesThePaddleEdgeAtFortyFive()
    {
        // After 70 frames the ball is moving down, still at speed 5, and between 15 and 25 degrees
        // off vertical.
        Run("click", "wait 1.4");
        Assert.Equal(5, Math.Sqrt(Velocity.x * Velocity.x + Velocity.y * Velocity.y), 3);
        Assert.InRange(Math.Atan2(Math.Abs(Velocity.x), -Velocity.y) * 180 / Math.PI, 15, 25);
        // Landing one unit right of centre, on the paddle's edge, sends the ball off at 45
        // degrees, with both components at 5/√2, about 3.536.
        Fly(new Vector3(Paddle.position.x + 1, -3.5f), -5);
        Assert.Equal(5 / Math.Sqrt(2), Velocity.x, 3);
        Assert.Equal(5 / Math.Sqrt(2), Velocity.y, 3);
    }

    [Fact]
    public void BrickLosesAHitPointPerHitAndBreaksInItsColour()
    {
        // Index 1 is the blue two-hit brick, because tag searches follow scene order, which
        // follows the level's list.
        GameObject brick = Tagged("Brick")[1];
        Hit(brick);
        Assert.Equal(1, brick.GetComponent<Brick>().hitPoints);
        Assert.Equal("cracked", brick.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("sound hit", printed.ToString());
        Hit(brick);
        // The second hit breaks the brick, leaving three, and the particles take the brick's
        // colour.
        Assert.Equal(3, Tagged("Brick").Length);
        Assert.Equal(new Color(0, 0, 1), Find<ParticleSystem>().startColor);
    }

    [Theory]
    [InlineData(19, "HP(Clone)")]
    [InlineData(9, "DoubleBall(Clone)")]
    [InlineData(72, "Extension(Clone)")]
    [InlineData(1, null)]
    public void BrokenBrickDropsTheBonusOfItsBand(int seed, string bonus)
    {
        // The seed fixes the roll, so each case expects one bonus name, or none for seed 1.
        Random.InitState(seed);
        Hit(Tagged("Brick")[0]);
        Assert.Equal(bonus, Tagged("Bonus").SingleOrDefault()?.name);
    }

    [Fact]
    public void MovingBrickPatrolsMoveDistanceEitherSideOfItsStart()
    {
        // Index 3 is the moving brick, which starts at x -3.
        Transform brick = Tagged("Brick")[3].transform;
        float start = brick.position.x;
        Run("wait 1");
        Assert.Equal(start + 2, brick.position.x, 0.1);
        Run("wait 2");
        Assert.Equal(start - 2, brick.position.x, 0.1);
    }

    [Fact]
    public void BombClearsEveryBrickWithoutBonuses()
    {
        // K and 3.1 seconds bring in the second level, the only one with a bomb.
        Run("key K", "wait 3.1");
        // With this seed a plain break would drop a bonus.
        Random.InitState(19);
        Hit(Tagged("Bomb")[0]);
        Assert.Empty(Tagged("Brick"));
        Assert.Empty(Tagged("Bonus"));
    }

    [Fact]
    public void ParticlesRemoveThemselvesWhenDone()
    {
        Hit(Tagged("Brick")[0]);
        Assert.NotNull(Find<ParticleSystem>());
        Run("wait 1");
        Assert.Null(Find<ParticleSystem>());
    }

    [Fact]
    public void BonusesFallAwayOrApplyWhenThePaddleCatchesThem()
    {
        // At x 5 the bonus misses the paddle at x 0 and is gone within 3 seconds.
        Drop(0, 5);
        Run("wait 3");
        Assert.Empty(Tagged("Bonus"));
        Find<HPController>().TakeDamage(1);
        Drop(0, 0);
        Drop(0, 0);
        Run("wait 1");
        // Starting from 2 hearts, two HP bonuses give 3, not 4.
        Assert.Equal(3, Find<HPController>().CurrentHp);
        // The ball is launched first, so after DoubleBall two balls are counted moving up.
        Run("click");
        Drop(1, 0);
        Run("wait 0.5");
        Assert.Equal(2, Tagged("Ball").Count(b => b.GetComponent<Rigidbody2D>().velocity.y > 0));
        Drop(2, 0);
        Run("wait 10");
        Assert.Equal(3, Paddle.GetComponent<Collider2D>().bounds.size.x, 3);
        Run("wait 15");
        Drop(2, 0);
        Run("wait 30");
        // Extension widens the paddle from 2 to 3, but after a second one and 30 more seconds the
        // width is back to 2.
        Assert.Equal(2, Paddle.GetComponent<Collider2D>().bounds.size.x, 3);
    }

    [Fact]
    public void LostBallCostsAHeartAndComesBackUntilTheLastHeart()
    {
        // y -7 lies below the screen's bottom edge at -5.
        Ball.transform.position = new Vector3(0, -7);
        Run("wait 2.9");
        Assert.Equal(2, Find<HPController>().CurrentHp);
        // Child 2, the third heart, is the one turned off.
        Assert.False(Find<HPController>().transform.GetChild(2).gameObject.activeSelf);
        Assert.Contains("sound hurt", printed.ToString());
        Assert.Empty(Tagged("Ball"));
        Run("wait 0.2");
        // After the ball returns, one more heart lost and one more fall leave none, and the
        // game-over scene 2 follows a few frames later.
        Find<HPController>().TakeDamage(1);
        Ball.transform.position = new Vector3(0, -7);
        Run("wait 0.9");
        Assert.Equal((0, 1), (Find<HPController>().CurrentHp, Host.Scene));
        Run("wait 0.2");
        Assert.Equal(2, Host.Scene);
    }

    [Fact]
    public void ClearedLevelLeadsToTheNextAndTheLastToTheWinScene()
    {
        // Every brick goes without dropping bonuses, which clears the level.
        Array.ForEach(Tagged("Brick"), b => b.GetComponent<Brick>().DestroyBrickWithoutBonus());
        Run("wait 2.9");
        Assert.Empty(Tagged("Ball"));
        Run("wait 0.2");
        Assert.Equal(1, Find<LevelManager>().CurrentLevelId);
        Assert.False(Assert.Single(Tagged("Ball")).GetComponent<BallMovement>().isActive);
        Assert.Equal(3, Find<HPController>().CurrentHp);
        // Two K presses pass the last of the two levels, and win scene 3 follows 0.2 s later.
        Run("key K", "key K", "wait 0.9");
        Assert.Equal((2, 1), (Find<LevelManager>().CurrentLevelId, Host.Scene));
        Run("wait 0.2");
        Assert.Equal(3, Host.Scene);
    }

    [Fact]
    public void EscapeAndTheButtonsPauseResumeAndGoToTheMenu()
    {
        GameObject panel = Find<PauseOnAndOff>().pausePanel;
        Run("key Escape");
        Assert.Equal((0f, true), (Time.timeScale, panel.activeSelf));
        Run("key Escape");
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
        Run("pause", "resume");
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
        // menu sets timeScale back to 1 even from pause, and loads scene 0.
        Run("pause", "menu");
        Assert.Equal((1f, 0), (Time.timeScale, Host.Scene));
    }

    [Fact]
    public void HelpPanelStartsHiddenTogglesAndQuitAsksToQuit()
    {
        // Only the menu scene has a HelpPanel.
        Run("menu");
        GameObject panel = Find<HelpPanel>().helpPanel;
        Assert.False(panel.activeSelf);
        Run("help");
        Assert.True(panel.activeSelf);
        Run("help", "quit");
        Assert.False(panel.activeSelf);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelBricksTakeHitsAndColourFromTheirBrickSettings()
    {
        // Hits and colour come from each position's BrickSO: plain bricks take 1 hit and strong
        // ones 2.
        Assert.Equal(new[] { 1, 2, 1, 1 }, Tagged("Brick").Select(b => b.GetComponent<Brick>().hitPoints));
        Assert.Equal(new Color(0, 0, 1), Tagged("Brick")[1].GetComponent<SpriteRenderer>().color);
    }
}
