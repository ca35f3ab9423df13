using UnityEngine;
using Xunit;

// The stand-in's objects and clocks are static, as Unity's are: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene with fresh clocks.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        StandIn.Reset();
    }
}
