/*
 * Grabs each talking valuable as a connected local player at the origin and matches the chat lines
 * it prints against its set of lines. Cyan is a regex prefix with brackets, parentheses and dots
 * escaped so they match literally. LineOfAGrab grabs a fresh valuable, waits 1 s and expects
 * exactly one chat line.
 */
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Host;

public class TalkerTests : HostTest
{
    private const string Cyan = @"Chat \[Assistant\] RGBA\(0\.050, 0\.680, 0\.680, 1\.000\) 3s: ";

    private readonly PlayerHealth health;

    public TalkerTests()
    {
        PhotonNetwork.IsConnected = true;
        health = LocalPlayer(new Vector3(0f, 0f, 0f));
        new GameObject("Chat").AddComponent<ChatManager>();
    }

    private string LineOfAGrab<T>() where T : MonoBehaviour, new()
    {
        Grab(Valuable<T>(), true);
        Wait(1f);
        return Assert.Single(Printed("Chat"));
    }

    [Fact]
    public void FaladorEngracadoSaysOneOfItsLinesWhenGrabbed() =>
        Assert.Matches("^" + Cyan + "(STAAAAAN|I just wanted a normal day, man.|Everything I know is a lie!|"
            + "Kyle, what the hell is going on\\?|Sometimes I feel like I’m the only sane one here.)$",
            LineOfAGrab<FaladorEngracado>());

    [Fact]
    public void FaladorEngracado2SaysOneOfItsLinesWhenGrabbed() =>
        Assert.Matches("^" + Cyan + "(I may be small, but I’m full of energy!|Being happy is my superpower!|"
            + "Time for some splashy fun!|Everything's more fun with friends!|Let’s go on an adventure!)$",
            LineOfAGrab<FaladorEngracado2>());

    [Fact]
    public void FaladorEngracadoDano3SaysOneOfItsLinesAndHurtsEachSecondHeld()
    {
        Assert.Matches("^" + Cyan + "(Herobrine|Have you seen the Herobrine\\?|Only God can help you now.)$",
            LineOfAGrab<FaladorEngracadoDano3>());
        // Health falls to 99 after 1.1 s of holding and to 98 after 2.1 s, then stays there once
        // the grab is released.
        Wait(0.1f);
        Assert.Equal(99, health.health);
        Wait(1f);
        Assert.Equal(98, health.health);

        Grab(PhysGrabber.instance.grabbedPhysGrabObject, false);
        Wait(3f);
        Assert.Equal(98, health.health);
    }

    [Fact]
    public void TalkersAreSilentAndHarmlessInSinglePlayer()
    {
        // When not connected, none of the three speaks or hurts, even after being held for 3 s
        // each.
        PhotonNetwork.IsConnected = false;
        foreach (var talker in new[] { Valuable<FaladorEngracado>(), Valuable<FaladorEngracado2>(), Valuable<FaladorEngracadoDano3>() })
        {
            Grab(talker, true);
            Wait(3f);
        }
        Assert.Empty(Printed("Chat"));
        Assert.Equal(100, health.health);
    }

    [Fact]
    public void HeldOnTheNextLineWaitsForTheFirstToEndAndMoreHolding()
    {
        Grab(Valuable<FaladorEngracado>(), true);
        // There is one line at 0.6 s and still one at 4.5 s of holding, and by 7.5 s there is a
        // second.
        Wait(0.6f);
        Assert.Single(Printed("Chat"));
        Wait(3.9f);
        Assert.Single(Printed("Chat"));
        Wait(3f);
        Assert.Equal(2, Printed("Chat").Length);
    }

    [Fact]
    public void FaladorEngracadoDano3HurtsNobodyWhereItsViewIsNotMine()
    {
        // With its view not the local one, the line still prints but no health is lost.
        Grab(Valuable<FaladorEngracadoDano3>(mine: false), true);
        Wait(3f);
        Assert.Single(Printed("Chat"));
        Assert.Equal(100, health.health);
    }
}
