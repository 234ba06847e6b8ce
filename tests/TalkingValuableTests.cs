/*
 * StartSpeaking prints its chat line at once with no scene step, and STAA+N accepts any run of two
 * or more A's.
 */
using UnityEngine;
using Xunit;

public class TalkingValuableTests : HostTest
{
    [Fact]
    public void StartSpeakingSendsOneOfItsLinesPinkUnderLoader()
    {
        new GameObject("Chat").AddComponent<ChatManager>();
        new GameObject("Valuable").AddComponent<TalkingValuable>().StartSpeaking();

        string line = Assert.Single(Printed("Chat"));
        Assert.Matches(@"^Chat \[Loader\] RGBA\(1\.000, 0\.300, 0\.600, 1\.000\) 1s: STAA+N$", line);
    }
}
