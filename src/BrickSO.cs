/*
 * Holds one brick type as an asset: prefab, colour and hit count, made from the editor's Create
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BrickSO", menuName = "Scriptable Objects/BrickSO")]
public class BrickSO : ScriptableObject
{
    public GameObject Prefab;

    public Color Color;

    public int Hits;
}
