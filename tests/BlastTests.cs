/*
 * Drives the explosion behaviours in an arena holding the player, whose health starts at 100, and
 * a crate whose velocity shows the push. Each test places a bomb or item at (0,1,0), sets it off
 * by destroying or clicking it, and steps the scene with Scene.Play before checking.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Host;
using Object = UnityEngine.Object;

public class BlastTests : HostTest
{
    private readonly PlayerHealth health;
    private readonly Rigidbody crate;

    /// <summary>
    /// xUnit builds a new instance for each test, and the base constructor clears the scene first,
    /// so every test gets a fresh player and crate.
    /// </summary>
    public BlastTests() => (health, crate) = Arena();

    private static ExplodeOnDestroy Bomb() =>
        Place("Bomb", new Vector3(0f, 1f, 0f), 0f).AddComponent<ExplodeOnDestroy>();

    private static T Item<T>() where T : MonoBehaviour, new() =>
        Place(typeof(T).Name, new Vector3(0f, 1f, 0f)).AddComponent<T>();

    [Fact]
    public void ExplodeOnDestroyHurtsOnceAndPushesAway()
    {
        Object.Destroy(Bomb().gameObject);
        Scene.Play(1);

        // One blast costs 30 of the 100 health, and the push goes along -x with no vertical part.
        Assert.Equal(100 - 30, health.health);
        Assert.True(crate.velocity.x < 0f);
        Assert.Equal(0f, crate.velocity.y);
        Assert.DoesNotContain(Scene.Objects, o => o.name == "Bomb");

        // A bomb still in the scene when it is cleared never goes off, so health stays at 70.
        Bomb();
        Scene.Clear();
        Assert.Equal(100 - 30, health.health);
    }

    [Fact]
    public void ItemBehaviourSpawnsAtOffsetOrExplodes()
    {
        var spawner = Item<ItemBehaviour>();
        spawner.explosionChance = 0f;
        spawner.valuablePrefab = new GameObject("Vase");
        Click(spawner.gameObject);
        var clone = Assert.Single(Scene.Objects, o => o.name == "Vase(Clone)");
        var at = clone.transform.position;
        // The item sits at (0,1,0), so the clone appears 2 units along x and 1 unit up from it.
        Assert.Equal((2f, 2f, 0f), (at.x, at.y, at.z));
        Object.Destroy(spawner.gameObject);
        Scene.Play(1);

        var bomb = Item<ItemBehaviour>();
        bomb.explosionChance = 1f;
        Click(bomb.gameObject);
        // An item explosion costs 20, against 30 for ExplodeOnDestroy, and takes the item out of
        // the scene.
        Assert.Equal(100 - 20, health.health);
        Assert.DoesNotContain(bomb.gameObject, Scene.Objects);
    }

    [Fact]
    public void ItemBehaviour2SpawnsOneOfItsListOrExplodes()
    {
        var spawner = Item<ItemBehaviour2>();
        spawner.explosionChance = 0f;
        spawner.valuablePrefabs = new[] { new GameObject("Vase"), new GameObject("Cup") };
        Click(spawner.gameObject);
        Assert.Single(Scene.Objects, o => o.name is "Vase(Clone)" or "Cup(Clone)");
        Object.Destroy(spawner.gameObject);
        Scene.Play(1);

        var bomb = Item<ItemBehaviour2>();
        bomb.explosionChance = 1f;
        Click(bomb.gameObject);
        Assert.Equal(100 - 20, health.health);
    }

    [Fact]
    public void ItemBehaviourSemLimiteExplodesOnEachClickAndStays()
    {
        var item = Item<ItemBehaviourSemLimite>();
        item.explosionChance = 1f;
        Click(item.gameObject);
        Click(item.gameObject);
        // Two clicks at 20 each leave 60, and the item is not removed.
        Assert.Equal(100 - 2 * 20, health.health);
        Assert.Contains(item.gameObject, Scene.Objects);
    }

    [Fact]
    public void ExplodeOnDestroySparesThePlayerWhenExtractedHiddenOrNotMine()
    {
        var extracted = Bomb();
        extracted.beingExtracted = true;
        Object.Destroy(extracted.gameObject);
        Scene.Play(1);
        // A bomb flagged as being extracted pushes nothing.
        Assert.Equal(0f, crate.velocity.x);

        var wall = Place("Wall", new Vector3(1f, 1f, 0f), 0.3f);
        Object.Destroy(Bomb().gameObject);
        Scene.Play(1);
        // The wall at x=1 does not stop the push on the crate. The player's health is only read at
        // the end, where 100 shows that none of the three blasts hurt them.
        Assert.True(crate.velocity.x < 0f);
        Object.Destroy(wall);

        PhotonNetwork.IsConnected = true;
        health.gameObject.AddComponent<PhotonView>().IsMine = false;
        Object.Destroy(Bomb().gameObject);
        Scene.Play(1);
        Assert.Equal(100, health.health);
    }

    [Fact]
    public void ItemBehaviourIgnoresASecondClick()
    {
        var item = Item<ItemBehaviour>();
        item.explosionChance = 0f;
        item.valuablePrefab = new GameObject("Vase");
        Click(item.gameObject);
        item.explosionChance = 1f;
        // With the first click spent on a spawn, a second click at chance 1 neither spawns nor
        // explodes.
        Click(item.gameObject);
        Assert.Single(Scene.Objects, o => o.name == "Vase(Clone)");
        Assert.Equal(100, health.health);
    }

    [Fact]
    public void ItemBehaviour2WithAnEmptyListLogsAnError()
    {
        var item = Item<ItemBehaviour2>();
        item.explosionChance = 0f;
        item.valuablePrefabs = new GameObject[0];
        Click(item.gameObject);
        // An empty list gives exactly one error line.
        Assert.Single(Printed("ERROR: Nenhum prefab de valuable"));
    }
}
