// The host's part that the example and the tests play on the stand-ins: the local player, its
// grabs and clicks, and the passing of time.
using System;
using Photon.Pun;
using UnityEngine;

public static class Host
{
    /// <summary>The local player: tagged Player, with a collider, health 100 and its grabber.</summary>
    public static PlayerHealth LocalPlayer(Vector3 position)
    {
        var player = new GameObject("Local player") { tag = "Player" };
        player.transform.position = position;
        player.AddComponent<Collider>();
        var health = player.AddComponent<PlayerHealth>();
        health.health = 100;
        player.AddComponent<PlayerAvatar>().playerHealth = health;
        player.AddComponent<PhysGrabber>();
        return health;
    }

    /// <summary>A grabbable valuable with its own PhotonView, carrying the script T.</summary>
    public static PhysGrabObject Valuable<T>(bool mine = true) where T : MonoBehaviour, new()
    {
        var valuable = new GameObject(typeof(T).Name);
        valuable.AddComponent<PhotonView>().IsMine = mine;
        var grabObject = valuable.AddComponent<PhysGrabObject>();
        valuable.AddComponent<T>();
        return grabObject;
    }

    /// <summary>The local player grabs the object, or lets it go.</summary>
    public static void Grab(PhysGrabObject target, bool held)
    {
        target.grabbed = held;
        PhysGrabber.instance.grabbed = held;
        PhysGrabber.instance.grabbedPhysGrabObject = held ? target : null;
    }

    /// <summary>Plays the frames of that many seconds.</summary>
    public static void Wait(float seconds) => Scene.Play((int)Math.Round(seconds / Time.deltaTime));
}
