/*
 * Builds each scene by build index: index 0 gets a HelpPanel with its panel, index 1 gets the
 * whole game, and any other index stays empty. Prefab objects are built in the scene and then
 * handed to Host.Prefab, which takes them and their children out of it. After that they get no
 * calls and no search finds them. Level objects are assembled from BrickSO settings, and the bomb
 * prefab is a renamed, retagged copy of the brick prefab.
 */
using UnityEngine;

/// <summary>
/// The editor's part: builds each scene's objects and prefabs from the game's classes, by build index
/// (0 menu, 1 game, 2 game over, 3 win). Sprites and sounds are named placeholders.
/// </summary>
public static class Scenes
{
    public static void Build(int index)
    {
        if (index == 0)
        {
            new GameObject("HelpPanel").AddComponent<HelpPanel>().helpPanel = new GameObject("Panel");
        }
        else if (index == 1)
        {
            BuildGame();
        }
    }

    private static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        // The camera shows x -10..10 and y -5..5; the walls close the sides and the top.
        Block("Wall", "Untagged", -10.5f, 0, 1, 12);
        // Each wall is 1 wide, placed at ±10.5 and 5.5, so its inner face lies exactly on x ±10 or
        // y 5. No wall closes the bottom.
        Block("Wall", "Untagged", 10.5f, 0, 1, 12);
        Block("Wall", "Untagged", 0, 5.5f, 22, 1);

        GameObject ball = Block("Ball", "Ball", 0, 0, 0.3f, 0.3f);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<BallMovement>();
        // The ball is left only as the paddle's ballPref prefab, with none in the scene.
        Host.Prefab(ball);

        CarriageMovement carriage = Sounding<CarriageMovement>(Block("Paddle", "Paddle", 0, -4, 2, 0.3f), "bonus");
        carriage.moveSpeed = 10;
        carriage.ballPref = ball;

        HPController hearts = Sounding<HPController>(new GameObject("Hearts"), "hurt");
        hearts.CurrentHp = 3;
        // One Heart child for each of the three starting hit points.
        for (int i = 0; i < 3; i++)
        {
            new GameObject("Heart").transform.SetParent(hearts.transform);
        }

        GameObject particles = new GameObject("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<ParctileSelfDestr>();
        Host.Prefab(particles);

        GameObject brickPrefab = Block("Brick", "Brick", 0, 0, 1.5f, 0.5f);
        Brick brick = Sounding<Brick>(brickPrefab, "hit");
        brick.sprites = new[] { new Sprite { name = "broken" }, new Sprite { name = "cracked" } };
        // This is the prefab's own ParticleSystem, not an object in the scene.
        brick.particleEffect = particles.GetComponent<ParticleSystem>();
        brick.bonuses = new[] { Bonus("HP"), Bonus("DoubleBall"), Bonus("Extension") };
        Host.Prefab(brickPrefab);
        // Instantiate enters the copy into the scene as Brick(Clone), so it is renamed, retagged
        // and taken out again. Its Brick settings are those of the brick prefab.
        GameObject bombPrefab = Object.Instantiate(brickPrefab);
        bombPrefab.name = "Bomb";
        bombPrefab.tag = "Bomb";
        Host.Prefab(bombPrefab);

        BrickSO plain = new BrickSO { Prefab = brickPrefab, Color = new Color(1, 0, 0), Hits = 1 };
        BrickSO strong = new BrickSO { Prefab = brickPrefab, Color = new Color(0, 0, 1), Hits = 2 };
        BrickSO bomb = new BrickSO { Prefab = bombPrefab, Color = new Color(0, 0, 0), Hits = 1 };
        new GameObject("LevelManager").AddComponent<LevelManager>().Levels = new[]
        {
            Level("Level 1", (plain, -4, 4, false), (strong, 0, 4, false), (plain, 4, 4, false), (plain, -3, 2.5f, true)),
            Level("Level 2", (plain, -4, 4, false), (bomb, 0, 4, false), (strong, 4, 4, false), (plain, 3, 2.5f, true))
        };
        new GameObject("SpawnManager").AddComponent<SpawnManager>();
        new GameObject("SceneChanger").AddComponent<SceneChanger>();
        new GameObject("PauseOnAndOff").AddComponent<PauseOnAndOff>().pausePanel = new GameObject("PausePanel");
    }

    private static GameObject Block(string name, string tag, float x, float y, float width, float height)
    {
        GameObject block = new GameObject(name) { tag = tag };
        block.transform.position = new Vector3(x, y);
        block.AddComponent<SpriteRenderer>().size = new Vector2(width, height);
        block.AddComponent<Collider2D>().size = new Vector2(width, height);
        return block;
    }

    /// <summary>
    /// The AudioSource is added before the script, so PlaySound's GetComponent finds it on the same
    /// object.
    /// </summary>
    private static T Sounding<T>(GameObject owner, string clip) where T : SoundController, new()
    {
        owner.AddComponent<AudioSource>();
        T sounding = owner.AddComponent<T>();
        sounding.sounds = new[] { new AudioClip { name = clip } };
        return sounding;
    }

    private static GameObject Bonus(string name)
    {
        GameObject bonus = Block(name, "Bonus", 0, 0, 0.5f, 0.5f);
        // As a trigger, a bonus is never pushed by the physics step. Contact is reported only
        // through OnTriggerEnter2D.
        bonus.GetComponent<Collider2D>().isTrigger = true;
        bonus.AddComponent<BonusMovment>();
        Host.Prefab(bonus);
        return bonus;
    }

    private static GameObject Level(string name, params (BrickSO settings, float x, float y, bool moving)[] bricks)
    {
        // Bricks are direct children, as LevelManager counts them.
        GameObject level = new GameObject(name);
        foreach (var (settings, x, y, moving) in bricks)
        {
            // The tuple sets colour, hits and movement. For example, (strong, 0, 4, false) gives a
            // blue two-hit brick at (0, 4).
            GameObject brick = Object.Instantiate(settings.Prefab, new Vector3(x, y), Quaternion.identity);
            brick.GetComponent<SpriteRenderer>().color = settings.Color;
            brick.GetComponent<Brick>().hitPoints = settings.Hits;
            brick.GetComponent<Brick>().canMove = moving;
            brick.transform.SetParent(level.transform);
        }
        // The level and its bricks leave the scene together, so the bricks built here never take
        // part themselves.
        Host.Prefab(level);
        return level;
    }
}
