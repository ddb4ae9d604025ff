// Stand-in for the Unity engine, not the engine: the components, time and input that the scripts use.
// Nothing is drawn; a sound is a printed line.
using System;

namespace UnityEngine;

/// <summary>An orthographic camera.</summary>
public class Camera : Component
{
    public float orthographicSize = 5;

    public static Camera main => Object.FindAnyObjectByType<Camera>();

    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position
        + new Vector3((position.x * 2 / Screen.width - 1) * orthographicSize * Screen.width / Screen.height, (position.y * 2 / Screen.height - 1) * orthographicSize);
}

/// <summary>The window's size in pixels.</summary>
public static class Screen
{
    public static int width = 1200, height = 600;
}

/// <summary>A body the physics step moves by its velocity.</summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
}

/// <summary>A box collider of the given size.</summary>
public class Collider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;

    public Bounds bounds => new Bounds(transform, size);
}

/// <summary>What a collision hit: the other object and its collider.</summary>
public class Collision2D
{
    internal Collision2D(Collider2D other) => collider = other;

    public Collider2D collider { get; }

    public GameObject gameObject => collider.gameObject;

    public Transform transform => collider.transform;
}

/// <summary>Something drawn, of the given size.</summary>
public class Renderer : Component
{
    public Vector2 size = new Vector2(1, 1);

    public Bounds bounds => new Bounds(transform, size);
}

/// <summary>Draws a sprite in a colour.</summary>
public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color;
}

/// <summary>An image; a named placeholder here.</summary>
public class Sprite : Object
{
}

/// <summary>A particle effect, alive for its duration after its object enters the scene.</summary>
public class ParticleSystem : Component
{
    public Color startColor;
    public float duration = 1;

    public bool IsAlive() => Host.now - gameObject.born < duration;
}

/// <summary>A sound; a named placeholder here.</summary>
public class AudioClip : Object
{
}

/// <summary>Plays sounds; this stand-in's speaker prints them.</summary>
public class AudioSource : Component
{
    public float pitch = 1;

    public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound " + clip.name);
}

/// <summary>The step's scaled time.</summary>
public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1;
}

/// <summary>Makes a coroutine wait for scaled time.</summary>
public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

/// <summary>Keys the game reads.</summary>
public enum KeyCode
{
    None,
    Escape,
    K
}

/// <summary>Input the host sets for the next step.</summary>
public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseDown;
    public static KeyCode keyDown;

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

    public static bool GetKeyDown(KeyCode key) => key == keyDown;
}

/// <summary>Quitting is recorded for the host.</summary>
public static class Application
{
    public static bool quitRequested;

    public static void Quit() => quitRequested = true;
}
