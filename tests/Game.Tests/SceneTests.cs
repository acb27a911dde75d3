using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

// The engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    [Fact]
    public void SceneOpensOnTheStartMenu()
    {
        Engine.Reset();
        SceneBuilder.Build(false);
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame();
        }
        Assert.IsType<StartMenu>(ShellManager.Instance.activeMenu);
    }
}
