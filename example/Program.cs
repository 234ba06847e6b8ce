// The example: it plays the host's part (scene, players, grabs, clicks and prefab events) on the
// stand-ins of stubs/, and runs the valuables of src/ in it. Each scene prints what happens.
using System;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using static Host;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Scenes share static state that Title's Scene.Clear does not reset: PhotonNetwork.IsConnected
    /// and IsMasterClient keep what the previous scene left them, so SpinnersScene runs connected
    /// and off the master client after FalatorioScene, and reordering these calls changes that.
    /// </summary>
    public static void Main()
    {
        TalkingValuableScene();
        TalkersScene();
        ExplodeOnDestroyScene();
        OneClickScene<ItemBehaviour>(item => item.valuablePrefab = new GameObject("Gold vase"));
        OneClickScene<ItemBehaviour2>(item => item.valuablePrefabs =
            new[] { new GameObject("Gold vase"), new GameObject("Silver cup"), new GameObject("Gem") });
        ItemBehaviourSemLimiteScene();
        FalatorioScene();
        SpinnersScene();
    }

    private static void Title(string title)
    {
        // Clear sends OnDestroy to every behaviour still in the scene while isLoaded is false,
        // then drops pending Invoke and Destroy calls, so nothing scheduled in one scene fires in
        // the next.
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
        // At 0.02 s a frame, 60 frames put the second call 1.2 s after the first.
        Scene.Play(60);
        valuable.StartSpeaking();
    }

    private static void TalkersScene()
    {
        Title("The talkers: multiplayer, the local player grabs each, holds it 8 s, lets go, grabs it 1 s");
        PhotonNetwork.IsConnected = true;
        // Its Awake calls set PlayerAvatar.instance and PhysGrabber.instance, which Grab writes
        // to, so every scene that grabs needs a local player made after its Title.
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
            // Wait(1f) plays Round(1 / 0.02) = 50 frames, and the first of them also runs Start on
            // behaviours added since the last frame.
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

    private static void ExplodeOnDestroyScene()
    {
        Title("ExplodeOnDestroy: the player 2 m away, a crate 2 m on the other side");
        var (health, crate) = Arena();
        // The prefab itself sits in the scene, but Instantiate names copies "Explosion(Clone)", so
        // Effects counts only spawned copies.
        var effect = new GameObject("Explosion");
        int Effects() => Scene.Objects.Count(o => o.name == "Explosion(Clone)");
        void Destroyed(string what, bool extracted)
        {
            crate.transform.position = new Vector3(-2f, 1f, 0f);
            crate.velocity = new Vector3(0f, 0f, 0f);
            // Radius 0 gives the bomb no collider of its own, so it neither blocks rays nor turns
            // up in OverlapSphere.
            var bomb = Place("Bomb", new Vector3(0f, 1f, 0f), 0f).AddComponent<ExplodeOnDestroy>();
            bomb.explosionEffectPrefab = effect;
            bomb.beingExtracted = extracted;
            // The removal is queued, and Scene.Play(1) runs it at the end of that frame, which
            // sends OnDestroy while the scene is still loaded, unlike Clear.
            Object.Destroy(bomb.gameObject);
            Scene.Play(1);
            Console.WriteLine($"-- destroyed {what}: health {health.health}, crate velocity {crate.velocity}, effects shown {Effects()}");
            Wait(5f);
            Console.WriteLine($"   5 s later, effects shown {Effects()}");
        }
        Destroyed("with the player in clear sight", false);
        // Centred at (1, 1, 0) with radius 0.3, it lies on the line from the bomb at the origin to
        // the player at (2, 1, 0), but not on the line to the crate.
        var wall = Place("Wall", new Vector3(1f, 1f, 0f), 0.3f);
        Destroyed("with a wall between it and the player", false);
        // This removal is queued before the next bomb's and runs first in the same frame, so the
        // third blast sees no wall.
        Object.Destroy(wall);
        Destroyed("while being extracted", true);
    }

    /// <summary>
    /// It is placed at (0, 1, 0) with a 0.5 collider. T must have public fields by these names:
    /// otherwise GetField returns null and SetValue throws.
    /// </summary>
    private static T ClickItem<T>(float explosionChance) where T : MonoBehaviour, new()
    {
        var item = Place(typeof(T).Name, new Vector3(0f, 1f, 0f)).AddComponent<T>();
        // As the Inspector would: the three item scripts share these fields' names.
        typeof(T).GetField("explosionChance").SetValue(item, explosionChance);
        typeof(T).GetField("explosionEffectPrefab").SetValue(item, new GameObject("Explosion"));
        return item;
    }

    private static void ShowClicks(GameObject item, int clicks, PlayerHealth health)
    {
        // A snapshot before each click lets the diff list exactly the objects created in that
        // frame. Contains is false once a Destroy with no delay has run at that frame's end.
        for (int click = 0; click < clicks; click++)
        {
            var before = Scene.Objects.ToList();
            // Click presses at (0, 1, 0) minus the camera's (0, 1, -5), which is (0, 0, 5).
            // ScreenPointToRay uses only x and y, so the ray starts at the camera and runs along
            // +Z into the item 4.5 m ahead.
            Click(item);
            Console.WriteLine($"-- click on {item.name}: health {health.health}, still there "
                + Scene.Objects.Contains(item) + string.Concat(Scene.Objects.Except(before).Select(
                    spawned => $", new {spawned.name} at {spawned.transform.position}")));
        }
    }

    /// <summary>ItemBehaviour or ItemBehaviour2: one that spawns, clicked twice, then one that explodes.</summary>
    private static void OneClickScene<T>(Action<T> givePrefabs) where T : MonoBehaviour, new()
    {
        Title(typeof(T).Name + ": the player 2 m away");
        var (health, _) = Arena();
        var spawner = ClickItem<T>(0f);
        givePrefabs(spawner);
        // SendMessage calls OnDrawGizmosSelected only if T has one.
        spawner.gameObject.SendMessage("OnDrawGizmosSelected");
        ShowClicks(spawner.gameObject, 2, health);
        // The spawner must leave before the next item takes the same spot: Raycast keeps the first
        // of two equally near colliders, which would be the old spawner.
        Object.Destroy(spawner.gameObject);
        Scene.Play(1);
        ShowClicks(ClickItem<T>(1f).gameObject, 1, health);
    }

    private static void ItemBehaviourSemLimiteScene()
    {
        Title("ItemBehaviourSemLimite: the player 2 m away");
        var (health, _) = Arena();
        var item = ClickItem<ItemBehaviourSemLimite>(0f);
        item.valuablePrefabs = new[] { new GameObject("Gold vase"), new GameObject("Silver cup") };
        item.explosionSound = new AudioClip { name = "Boom" };
        item.gameObject.AddComponent<AudioSource>();
        item.gameObject.SendMessage("OnDrawGizmosSelected");
        ShowClicks(item.gameObject, 3, health);
        item.explosionChance = 1f;
        ShowClicks(item.gameObject, 1, health);
    }

    private static void FalatorioScene()
    {
        Title("Falatorio: multiplayer, on the master client, ExplosionChance 100");
        PhotonNetwork.IsConnected = true;
        PhotonNetwork.IsMasterClient = true;
        LocalPlayer(new Vector3(2f, 0f, 0f));
        var falatorio = ChanceBlast(100f);
        Console.WriteLine("-- the local player grabs it for 1 s");
        Grab(falatorio.physGrabObject, true);
        Wait(1f);
        Grab(falatorio.physGrabObject, false);
        Console.WriteLine("-- a prefab event calls TryExplosion twice");
        falatorio.TryExplosion();
        falatorio.TryExplosion();
        Wait(1f);
        Console.WriteLine($"   1 s later, dead {falatorio.physGrabObject.dead}");
        // The extra 0.1 s is 5 more frames, so the two reads bracket the 1 s mark.
        Wait(0.1f);
        Console.WriteLine($"   1.1 s later, dead {falatorio.physGrabObject.dead}");

        Console.WriteLine("-- off the master client, TryExplosion on another");
        PhotonNetwork.IsMasterClient = false;
        var offMaster = ChanceBlast(100f);
        // These 5 frames run the new object's Start before TryExplosion is called.
        Wait(0.1f);
        offMaster.TryExplosion();
        Wait(2f);
        Console.WriteLine($"   2 s later, dead {offMaster.physGrabObject.dead}");

        Console.WriteLine("-- one without Center starts");
        // Center stays null, and the one played frame runs its Start that way.
        ChanceBlast(100f, withCenter: false);
        Scene.Play(1);
    }

    private static void EveryQuarterSecond(float seconds, Rigidbody body)
    {
        // Steps of 0.25 are exact in binary floating point, so the loop ends on seconds itself:
        // 2.5 gives 10 lines and 0.5 gives 2.
        for (float time = 0.25f; time <= seconds; time += 0.25f)
        {
            Wait(0.25f);
            Console.WriteLine($"   {time:F2} s: position {body.transform.position}, velocity {body.velocity}");
        }
    }

    private static void SpinnersScene()
    {
        Title("GiraGiraEin: on the ground at (0, 0.5, 0), rotationRadius 1, duration 2 s");
        var start = new Vector3(0f, 0.5f, 0f);
        // The ground's top is at y 0.4, 0.1 m below the start, while the body's own 0.5 collider
        // reaches down to y 0.
        Ground(start);
        var body = Place("GiraGiraEin", start).AddComponent<Rigidbody>();
        // The Rigidbody is added first, so it already exists when GiraGiraEin's Awake runs.
        body.gameObject.AddComponent<GiraGiraEin>();
        Console.WriteLine("-- an impact at 5 m/s");
        // Impact sends OnCollisionEnter with relativeVelocity (0, -5, 0), whose magnitude is 5.
        // The body has no gravity, and only its velocity moves it, once per frame.
        Impact(body.gameObject, 5f);
        EveryQuarterSecond(2.5f, body);
        Console.WriteLine("-- an impact at 1 m/s");
        Impact(body.gameObject, 1f);
        EveryQuarterSecond(0.5f, body);
        Console.WriteLine("-- an impact at 5 m/s, 3 m up in the air");
        // At y 3 the ground's top lies 2.6 m below the body.
        body.transform.position = new Vector3(0f, 3f, 0f);
        Impact(body.gameObject, 5f);
        EveryQuarterSecond(0.5f, body);

        Title("GiraGirandoPo: grabbed for 2 s, then let go");
        LocalPlayer(new Vector3(3f, 0f, 0f));
        var grabObject = Valuable<GiraGirandoPo>();
        // GiraGirandoPo's Awake has already run without this Rigidbody. Its Start, in the first
        // played frame, is the first of its calls that can find it.
        var pushed = grabObject.gameObject.AddComponent<Rigidbody>();
        Grab(grabObject, true);
        EveryQuarterSecond(2f, pushed);
        Console.WriteLine("-- let go");
        Grab(grabObject, false);
        EveryQuarterSecond(0.5f, pushed);
    }
}
