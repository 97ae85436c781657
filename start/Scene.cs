// The scene that Unity's scene file held, built in code from the game's own classes.
using UnityEngine;

public static partial class Scene
{
    public static void Build()
    {
    }
}
