// The MainMenu scene as the host builds it: the GameObjects the Unity scene holds, with the game's
// own components, wired as the inspector would.
using UnityEngine;

public static class MainMenuScene
{
    public static void Build()
    {
    }
}
