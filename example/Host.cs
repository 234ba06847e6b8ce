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
        var player = Place("Local player", position);
        player.tag = "Player";
        var health = player.AddComponent<PlayerHealth>();
        health.health = 100;
        player.AddComponent<PlayerAvatar>().playerHealth = health;
        player.AddComponent<PhysGrabber>();
        return health;
    }

    /// <summary>A new object at a place, with a collider of that radius, or none at radius 0.</summary>
    public static GameObject Place(string name, Vector3 position, float radius = 0.5f)
    {
        var thing = new GameObject(name);
        thing.transform.position = position;
        if (radius > 0f)
            thing.AddComponent<Collider>().radius = radius;
        return thing;
    }

    /// <summary>
    /// The scene of blasts and clicks: a main camera 5 m before the origin, looking along +Z, the
    /// local player 2 m to the right of the origin and a crate with a Rigidbody 2 m to its left.
    /// </summary>
    public static (PlayerHealth health, Rigidbody crate) Arena()
    {
        Place("Main camera", new Vector3(0f, 1f, -5f), 0f).AddComponent<Camera>();
        return (LocalPlayer(new Vector3(2f, 1f, 0f)), Place("Crate", new Vector3(-2f, 1f, 0f)).AddComponent<Rigidbody>());
    }

    /// <summary>Ground: a large collider whose top lies 0.1 m below the point.</summary>
    public static void Ground(Vector3 under) => Place("Ground", under - new Vector3(0f, 100.1f, 0f), 100f);

    /// <summary>The host's physics hands the object a collision at that relative speed.</summary>
    public static void Impact(GameObject target, float speed) =>
        target.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0f, -speed, 0f) });

    /// <summary>A left click on the screen point where the object is seen; the next frame plays it.</summary>
    public static void Click(GameObject target)
    {
        Input.Press(target.transform.position - Camera.main.transform.position);
        Scene.Play(1);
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

    /// <summary>A Falatorio set up as a designer would: its grab object, blast, warning sound and Center.</summary>
    public static Falatorio ChanceBlast(float explosionChance, bool withCenter = true)
    {
        var grabObject = Valuable<Falatorio>();
        grabObject.gameObject.AddComponent<ParticleScriptExplosion>();
        var falatorio = grabObject.GetComponent<Falatorio>();
        falatorio.physGrabObject = grabObject;
        falatorio.ExplosionChance = explosionChance;
        falatorio.PreExplosionSound = new Sound();
        if (withCenter)
        {
            falatorio.Center = Place("Center", new Vector3(0f, 0.5f, 0f), 0f).transform;
            falatorio.Center.parent = falatorio.transform;
        }
        return falatorio;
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
