// Stand-in for the Unity engine, not the engine: scene objects and components, only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Anything with a name; destroys, copies and finds scene objects.</summary>
public class Object
{
    public string name;

    public static void Destroy(GameObject obj)
    {
        // The object goes at the end of the step; until then it only stops getting calls.
        obj.destroyed = true;
        obj.transform.children.ForEach(child => Destroy(child.gameObject));
    }

    public static T Instantiate<T>(T original) where T : Object
    {
        Component component = original as Component;
        GameObject copy = (component?.gameObject ?? original as GameObject).Copy(null);
        return (T)(component == null ? (Object)copy : copy.components[component.gameObject.components.IndexOf(component)]);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original);
        ((copy as Component)?.gameObject ?? copy as GameObject).transform.position = position;
        return copy;
    }

    public static T FindAnyObjectByType<T>() where T : Object => Host.Live().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
}

/// <summary>A scene object: a tag, an active flag and its components, the first its Transform.</summary>
public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();
    internal bool destroyed;
    internal float born;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.Enter(this);
    }

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(o => o.tag == tag).ToArray();

    public bool CompareTag(string tag) => this.tag == tag;

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    internal GameObject Copy(Transform parent)
    {
        // Fields are copied as they are; a copy made at the top is named as Unity names clones.
        GameObject copy = (GameObject)MemberwiseClone();
        copy.name = parent == null ? name + "(Clone)" : name;
        copy.components = components.Select(c => c.Copy(copy)).ToList();
        copy.transform = (Transform)copy.components[0];
        copy.transform.children = new();
        parent?.children.Add(copy.transform);
        copy.transform.parent = parent;
        Host.Enter(copy);
        transform.children.ForEach(child => child.gameObject.Copy(copy.transform));
        return copy;
    }
}

/// <summary>Part of a GameObject.</summary>
public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => gameObject.CompareTag(tag);

    internal Component Copy(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

/// <summary>A script; the host calls its Start, Update and collision methods by name.</summary>
public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
}

/// <summary>A data asset.</summary>
public class ScriptableObject : Object
{
}

/// <summary>Puts an asset type on the editor's create menu; nothing here reads it.</summary>
public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
}

/// <summary>World position, scale and children of an object.</summary>
public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal Transform parent;
    internal List<Transform> children = new();

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public void Translate(Vector3 translation) => position += translation;

    public void SetParent(Transform newParent) => (parent = newParent).children.Add(this);
}
