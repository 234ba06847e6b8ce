using System;
using System.IO;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

// The tests share one scene, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty single-player scene and reads what the host prints.</summary>
public abstract class HostTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected HostTest()
    {
        Scene.Clear();
        PhotonNetwork.IsConnected = false;
        PhotonNetwork.IsMasterClient = false;
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected string[] Printed(string start) =>
        output.ToString().Split(Environment.NewLine).Where(line => line.StartsWith(start)).ToArray();
}
