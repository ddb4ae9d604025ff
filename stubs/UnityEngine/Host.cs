// Stand-in for the Unity engine, not the engine: the host's side, which keeps the scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Runs the scene, as the engine's player loop does.</summary>
public static class Host
{
    private static readonly List<GameObject> scene = new();
    private static List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new();
    private static HashSet<(Collider2D, Collider2D)> touching = new();
    internal static float now;
    internal static int? pendingScene;

    /// <summary>Makes the scene of a build index.</summary>
    public static Action<int> Builder;

    public static int Scene { get; private set; }

    public static void Load(int index)
    {
        // The old scene's objects are dropped with no OnDestroy call, whereas Unity calls
        // OnDestroy on objects unloaded with a scene.
        scene.Clear();
        routines.Clear();
        Scene = index;
        Builder(index);
    }

    /// <summary>Takes an object and its children out of the scene, as a prefab asset.</summary>
    public static void Prefab(GameObject obj)
    {
        scene.Remove(obj);
        obj.transform.children.ForEach(child => Prefab(child.gameObject));
    }

    public static void Step(float seconds)
    {
        Time.deltaTime = seconds * Time.timeScale;
        now += Time.deltaTime;
        // Routines started during this step first wait from the next one.
        var due = routines;
        routines = new();
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        // Unity runs 2D physics on its own fixed timestep and applies gravity to a Rigidbody2D by
        // default. Here physics runs once per step and moves bodies by velocity alone.
        Physics();
        Behaviours().Where(b => b.started).ToList().ForEach(b => Call(b, "Update"));
        foreach (var (owner, routine, wait) in due.Where(r => !r.owner.gameObject.destroyed))
        {
            if (wait - Time.deltaTime > 1e-4f)
            {
                routines.Add((owner, routine, wait - Time.deltaTime));
            }
            else
            {
                Resume(owner, routine);
            }
        }
        foreach (GameObject gone in scene.Where(o => o.destroyed).ToList())
        {
            scene.Remove(gone);
            gone.transform.parent?.children.Remove(gone.transform);
        }
        Input.mouseDown = false;
        Input.keyDown = KeyCode.None;
        if (pendingScene is int index)
        {
            pendingScene = null;
            Load(index);
        }
    }

    internal static void Enter(GameObject obj)
    {
        obj.born = now;
        scene.Add(obj);
    }

    internal static GameObject[] Live() => scene.Where(o => o.activeSelf && !o.destroyed).ToArray();

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((owner, routine, routine.Current is WaitForSeconds wait ? wait.seconds : 0));
        }
    }

    private static List<MonoBehaviour> Behaviours() => Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

    private static void Call(MonoBehaviour behaviour, string method, object argument = null)
    {
        if (!behaviour.gameObject.destroyed)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, argument == null ? null : new[] { argument });
        }
    }

    private static void Send(Component to, string method, object argument)
    {
        to.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, method, argument));
    }

    private static void Physics()
    {
        GameObject[] live = Live();
        List<Collider2D> colliders = live.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
        foreach (Rigidbody2D body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            body.transform.position += body.velocity * Time.deltaTime;
            Collider2D own = body.GetComponent<Collider2D>();
            foreach (Collider2D other in colliders)
            {
                if (own != null && !own.isTrigger && !other.isTrigger && other.GetComponent<Rigidbody2D>() == null
                    && Push(own, other) is Vector2 push)
                {
                    // Out along the axis of least overlap, that axis' velocity turned away.
                    body.transform.position += push;
                    Vector2 velocity = body.velocity;
                    body.velocity = push.x != 0 ? new Vector2(MathF.CopySign(velocity.x, push.x), velocity.y) : new Vector2(velocity.x, MathF.CopySign(velocity.y, push.y));
                    Send(body, "OnCollisionEnter2D", new Collision2D(other));
                    Send(other, "OnCollisionEnter2D", new Collision2D(own));
                }
            }
        }
        var overlapping = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            foreach (Collider2D b in colliders.Skip(i + 1))
            {
                Collider2D a = colliders[i];
                // Only OnTriggerEnter2D is sent, once for each new overlap. Unity also sends
                // OnTriggerStay2D and OnTriggerExit2D, which never happen here.
                if ((a.isTrigger || b.isTrigger) && Push(a, b) != null && overlapping.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
            }
        }
        touching = overlapping;
    }

    /// <summary>What moves a out of b, or null when they don't overlap.</summary>
    private static Vector2? Push(Collider2D a, Collider2D b)
    {
        Vector3 apart = a.bounds.center - b.bounds.center, reach = a.bounds.extents + b.bounds.extents;
        float x = reach.x - MathF.Abs(apart.x), y = reach.y - MathF.Abs(apart.y);
        if (x <= 0 || y <= 0 || a.gameObject.destroyed || b.gameObject.destroyed)
        {
            return null;
        }
        return x < y ? new Vector2(MathF.CopySign(x, apart.x), 0) : new Vector2(0, MathF.CopySign(y, apart.y));
    }
}
