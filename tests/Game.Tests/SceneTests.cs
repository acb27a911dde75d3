using _Scripts.UI;
using _Scripts.UI._UIBase;
using Xunit;

// The engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    [Fact]
    public void SceneOpensOnTheStartMenu()
    {
        TestScene.Open();
        Assert.IsType<StartMenu>(ShellManager.Instance.activeMenu);
    }
}
