using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void LifeDrawsTheLivesAsHearts()
    {
        var life = new GameObject("Hearts").AddComponent<Life>();
        life.fullHeart = new Sprite();
        life.emptyHeart = new Sprite();
        life.hearts = Enumerable.Range(0, 4).Select(k => new GameObject("Heart").AddComponent<Image>()).ToArray();
        life.numOfHearts = 3;
        Jumping99.Life = 2;
        Engine.Frame();
        Assert.Equal(new[] { life.fullHeart, life.fullHeart, life.emptyHeart }, life.hearts.Take(3).Select(h => h.sprite));

        Jumping99.Life = 5;
        Engine.Frame();
        Assert.Equal(3, Jumping99.Life);
        Assert.Equal(new[] { true, true, true, false }, life.hearts.Select(h => h.enabled));
    }
}
