// Stand-in for the Unity engine, not the engine: vectors, rotation about z, colour and chance.
using System;

namespace UnityEngine;

/// <summary>A 2D vector.</summary>
public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 up => new Vector2(0, 1);

    public static Vector2 down => new Vector2(0, -1);

    public Vector2 normalized => x == 0 && y == 0 ? this : this * (1 / MathF.Sqrt(x * x + y * y));

    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

/// <summary>A 3D vector.</summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;

    public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
}

/// <summary>A rotation; only turns about z are kept, all that a 2D game makes.</summary>
public struct Quaternion
{
    private float radians;

    public static Quaternion identity => default;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { radians = z * MathF.PI / 180 };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        (float sin, float cos) = MathF.SinCos(q.radians);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

/// <summary>Float helpers.</summary>
public static class Mathf
{
    public static float Abs(float f) => MathF.Abs(f);

    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
}

/// <summary>Chance; InitState fixes the sequence.</summary>
public static class Random
{
    private static System.Random source = new System.Random();

    public static void InitState(int seed) => source = new System.Random(seed);

    public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
}

/// <summary>An RGBA colour.</summary>
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

/// <summary>A box centred on an object, its size times the object's scale.</summary>
public struct Bounds
{
    public Vector3 center, size;

    internal Bounds(Transform transform, Vector2 size)
    {
        center = transform.position;
        this.size = new Vector3(size.x * transform.localScale.x, size.y * transform.localScale.y);
    }

    public Vector3 extents => size * 0.5f;
}
