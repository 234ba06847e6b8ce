/*
 * Runs Falatorio as the connected master with a local player at (2,0,0), checking the sound and
 * particle lines it prints and its grab object's dead flag. Started steps the scene once before a
 * test calls TryExplosion.
 */
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Host;

public class FalatorioTests : HostTest
{
    public FalatorioTests()
    {
        PhotonNetwork.IsConnected = true;
        PhotonNetwork.IsMasterClient = true;
        LocalPlayer(new Vector3(2f, 0f, 0f));
    }

    private static Falatorio Started(float explosionChance)
    {
        var falatorio = ChanceBlast(explosionChance);
        Scene.Play(1);
        return falatorio;
    }

    [Fact]
    public void TryExplosionOnTheMasterBlastsAtCenterAfterOnePointOneSeconds()
    {
        var falatorio = Started(100f);
        // Counting from this call, steps 1 to 54 print no blast and step 55 prints it, while the
        // sound at the same point is printed at once.
        falatorio.TryExplosion();
        Assert.Single(Printed("Sound: plays at (0.00, 0.50, 0.00)"));

        Scene.Play(54);
        Assert.Empty(Printed("ParticleScriptExplosion"));
        Assert.False(falatorio.physGrabObject.dead);

        Scene.Play(1);
        Assert.Single(Printed("ParticleScriptExplosion: blast of size 3 at (0.00, 0.50, 0.00)"));
        Assert.True(falatorio.physGrabObject.dead);
    }

    [Fact]
    public void NothingHappensOffTheMasterOrAtChanceZero()
    {
        var atZero = Started(0f);
        atZero.TryExplosion();
        // The zero-chance Falatorio is built while still master, and the second one is built after
        // the flag drops.
        PhotonNetwork.IsMasterClient = false;
        var offMaster = Started(100f);
        offMaster.TryExplosion();
        Wait(2f);

        Assert.Empty(Printed("Sound"));
        Assert.Empty(Printed("ParticleScriptExplosion"));
        Assert.False(atZero.physGrabObject.dead || offMaster.physGrabObject.dead);
    }

    [Fact]
    public void ASecondTryExplosionMakesNoSecondBlast()
    {
        var falatorio = Started(100f);
        falatorio.TryExplosion();
        Wait(0.5f);
        falatorio.TryExplosion();
        Wait(2f);
        Assert.Single(Printed("ParticleScriptExplosion"));
    }
}
