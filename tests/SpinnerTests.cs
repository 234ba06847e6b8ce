/*
 * Checks two spinning valuables by stepping the scene and reading their Rigidbody. GiraGiraEin is
 * set off by an impact on the ground, and GiraGirandoPo is pushed while grabbed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Host;

public class SpinnerTests : HostTest
{
    private static readonly Vector3 Start = new Vector3(0f, 0.5f, 0f);

    private static Rigidbody Spinner()
    {
        var body = Place("GiraGiraEin", Start).AddComponent<Rigidbody>();
        body.gameObject.AddComponent<GiraGiraEin>();
        return body;
    }

    private static Rigidbody Pushed() => Valuable<GiraGirandoPo>().gameObject.AddComponent<Rigidbody>();

    [Fact]
    public void GiraGiraEinCirclesThePointOfImpactForItsDuration()
    {
        Ground(Start);
        var body = Spinner();
        Impact(body.gameObject, 5f);
        var quadrants = new HashSet<(bool, bool)>();
        // Over 50 steps the body stays 1 unit from its start in the flat plane and visits all four
        // x/z quadrants, so it circles that point. 1.1 s later its horizontal velocity is back to
        // zero.
        for (int step = 0; step < 50; step++)
        {
            Scene.Play(1);
            var offset = body.transform.position - Start;
            Assert.Equal(1f, offset.magnitude, 3);
            Assert.Equal(0f, offset.y);
            quadrants.Add((offset.x > 0f, offset.z > 0f));
        }
        Assert.Equal(4, quadrants.Count);

        Wait(1.1f);
        Assert.Equal((0f, 0f), (body.velocity.x, body.velocity.z));
    }

    [Fact]
    public void GiraGirandoPoGainsForceAmountEachStepWhileGrabbed()
    {
        var body = Pushed();
        body.GetComponent<PhysGrabObject>().grabbed = true;
        Scene.Play(1);
        // Each step changes the velocity by 50 times Time.fixedDeltaTime, with no vertical part.
        Assert.Equal(50f * Time.fixedDeltaTime, body.velocity.magnitude, 4);
        Assert.Equal(0f, body.velocity.y);
        var first = body.velocity;
        Scene.Play(1);
        Assert.Equal(50f * Time.fixedDeltaTime, (body.velocity - first).magnitude, 4);
    }

    [Fact]
    public void GiraGiraEinStaysAfterASoftOrAirborneImpact()
    {
        Ground(Start);
        var soft = Spinner();
        // An impact of 1 rather than 5, or one taken while 3 units up, leaves the spinner at rest.
        Impact(soft.gameObject, 1f);
        var airborne = Spinner();
        airborne.transform.position = new Vector3(5f, 3f, 0f);
        Impact(airborne.gameObject, 5f);
        Wait(0.5f);
        Assert.Equal(0f, soft.velocity.magnitude);
        Assert.Equal(0f, airborne.velocity.magnitude);
    }

    [Fact]
    public void GiraGirandoPoNotGrabbedGetsNoPush()
    {
        var body = Pushed();
        Wait(0.5f);
        Assert.Equal(0f, body.velocity.magnitude);
    }
}
