// Stand-in for the host game's own classes that the valuables call: network helpers, the local
// player's avatar, health and grabber, grabbable objects, the possessed chat, explosions and sounds.
// The host (the example or a test) sets what a player would do, such as grabbing.
using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public static class SemiFunc
{
    public static bool IsMultiplayer() => PhotonNetwork.IsConnected;
    public static bool IsMasterClient() => PhotonNetwork.IsMasterClient;
}

public class PlayerAvatar : MonoBehaviour
{
    public static PlayerAvatar instance;
    public PlayerHealth playerHealth;

    private void Awake() => instance = this;
}

public class PlayerHealth : MonoBehaviour
{
    public int health;

    public void Hurt(int damage, bool savingGrace, int enemyIndex) => health = Math.Max(0, health - damage);
}

public class PhysGrabObject : MonoBehaviour
{
    public bool grabbed;
    public bool dead;
}

public class PhysGrabber : MonoBehaviour
{
    public static PhysGrabber instance;
    public bool grabbed;
    public PhysGrabObject grabbedPhysGrabObject;

    private void Awake() => instance = this;
}

public class ChatManager : MonoBehaviour
{
    public enum PossessChatID { Assistant, Loader }

    public static ChatManager instance;
    private readonly List<(PossessChatID id, string message, float seconds, Color color)> batch =
        new List<(PossessChatID, string, float, Color)>();
    private float possessedFor;

    private void Awake() => instance = this;

    private void Update() => possessedFor = Math.Max(0f, possessedFor - Time.deltaTime);

    public bool StateIsPossessed() => possessedFor > 0f;

    public void PossessChatScheduleStart(int messagePrio) => batch.Clear();

    public void PossessChat(PossessChatID id, string message, float seconds, Color color) =>
        batch.Add((id, message, seconds, color));

    /// <summary>Shows the batch; the chat stays possessed until its lines' seconds have run out.</summary>
    public void PossessChatScheduleEnd()
    {
        foreach (var line in batch)
        {
            Console.WriteLine($"Chat [{line.id}] {line.color} {line.seconds}s: {line.message}");
            possessedFor += line.seconds;
        }
        batch.Clear();
    }
}

public class ParticleScriptExplosion : MonoBehaviour
{
    public void Spawn(Vector3 position, float size, int damage, int enemyDamage, float forceMulti,
        bool onlyParticleEffect, bool disableSound, float cameraShakeMultiplier) =>
        Console.WriteLine($"ParticleScriptExplosion: blast of size {size} at {position}");
}

public class Sound
{
    public void Play(Vector3 position, float volumeMultiplier, float falloffMultiplier,
        float offscreenVolumeMultiplier, float offscreenFalloffMultiplier) =>
        Console.WriteLine($"Sound: plays at {position}");
}
