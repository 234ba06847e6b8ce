// The example: it plays the host's part (scene, players, grabs, clicks and prefab events) on the
// stand-ins of stubs/, and runs the valuables of src/ in it. Each scene prints what happens.
using System;
using Photon.Pun;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        TalkingValuableScene();
    }

    private static void Title(string title)
    {
        Scene.Clear();
        Console.WriteLine();
        Console.WriteLine("== " + title);
    }

    private static void TalkingValuableScene()
    {
        Title("TalkingValuable: a prefab event calls StartSpeaking twice");
        new GameObject("Chat").AddComponent<ChatManager>();
        var valuable = new GameObject("Talking valuable").AddComponent<TalkingValuable>();
        valuable.StartSpeaking();
        Scene.Play(60);
        valuable.StartSpeaking();
    }
}
