// The example: it plays the host's part (scene, players, grabs, clicks and prefab events) on the
// stand-ins of stubs/, and runs the valuables of src/ in it. Each scene prints what happens.
using System;
using Photon.Pun;
using UnityEngine;
using static Host;

public static class Program
{
    public static void Main()
    {
        TalkingValuableScene();
        TalkersScene();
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

    private static void TalkersScene()
    {
        Title("The talkers: multiplayer, the local player grabs each, holds it 8 s, lets go, grabs it 1 s");
        PhotonNetwork.IsConnected = true;
        var health = LocalPlayer(new Vector3(0f, 0f, 0f));
        new GameObject("Chat").AddComponent<ChatManager>();
        var talkers = new[]
        {
            Valuable<FaladorEngracado>(), Valuable<FaladorEngracado2>(), Valuable<FaladorEngracadoDano3>()
        };
        foreach (var talker in talkers)
        {
            Console.WriteLine($"-- {talker.gameObject.name}: grabbed");
            Grab(talker, true);
            for (int second = 1; second <= 8; second++)
            {
                Wait(1f);
                Console.WriteLine($"   {second} s held, health {health.health}");
            }
            Grab(talker, false);
            Wait(1f);
            Console.WriteLine("-- let go 1 s, grabbed again for 1 s");
            Grab(talker, true);
            Wait(1f);
            Grab(talker, false);
            Console.WriteLine($"   let go, health {health.health}");
        }
        Console.WriteLine("-- single player: each talker held 3 s");
        PhotonNetwork.IsConnected = false;
        foreach (var talker in talkers)
        {
            Grab(talker, true);
            Wait(3f);
            Grab(talker, false);
        }
        Console.WriteLine($"   health {health.health}");
    }
}
