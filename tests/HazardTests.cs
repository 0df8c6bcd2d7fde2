/*
 * Exercises each hazard by hand. Objects are built with Part, collisions and trigger exits are
 * delivered by SendMessage, and game time moves only through Engine.Frame, given a frame length in
 * seconds and a frame count. Most hazards change phase when they leave a collider tagged Wall,
 * which Wall supplies. Objects whose fields must be set before they wake are built inactive and
 * switched on afterwards. Results are read from positions, physics values, sounds and whether
 * objects were destroyed.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Spawning hazards, their moves, their hits, shadows, explosions, the tutorial and the
/// viewport camera.
/// </summary>
public class HazardTests : GameTest
{
    private static Collider2D Wall()
    {
        // The tag is set after creation; tests pass this collider as the one a hazard leaves in
        // OnTriggerExit2D.
        var wall = Part("Wall", true, typeof(CircleCollider2D));
        wall.tag = "Wall";
        return wall.GetComponent<Collider2D>();
    }

    private static Sprite NewSprite()
    {
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
    }

    [Fact]
    public void TheGeneratorSpawnsAnItemWithARandomSpriteEveryFewSeconds()
    {
        var sprite = NewSprite();
        var prefab = Resources.Prefab("Rock", typeof(GeneratableObject));
        prefab.GetComponent<GeneratableObject>().Sprites = new[] { sprite };
        prefab.transform.position = new Vector3(0f, 8f, 0f);
        var generator = Part("Generator").AddComponent<RandomItemGenerator>();
        generator.ItemsToGenerate = new[] { prefab };
        // With equal limits the wait is fixed. Still, no item exists after four one-second frames,
        // and one exists after the fifth.
        generator.MinRandomSeconds = generator.MaxRandomSeconds = 3;
        // Equal limits fix the offset at (2, -1), so the item lands at the prefab's (0, 8) plus
        // it: (2, 7).
        generator.MinGenerationRange = generator.MaxGenerationRange = new Vector2(2f, -1f);

        Engine.Frame(1f, 4);
        Assert.Null(Object.FindObjectOfType<GeneratableObject>());
        Engine.Frame(1f);

        var item = Object.FindObjectOfType<GeneratableObject>();
        Assert.Same(sprite, item.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new Vector3(2f, 7f, 0f), item.transform.position);
    }

    [Fact]
    public void AnItemWithNoSpritesKeepsItsOwn()
    {
        var sprite = NewSprite();
        var prefab = Resources.Prefab("Spike", typeof(GeneratableObject));
        prefab.GetComponent<SpriteRenderer>().sprite = sprite;
        prefab.GetComponent<GeneratableObject>().Sprites = new Sprite[0];

        // An empty Sprites array leaves the prefab's own sprite on the copy.
        RandomItemGenerator.GenerateItem(prefab, Vector2.zero, Vector2.zero);

        Assert.Same(sprite, Object.FindObjectOfType<GeneratableObject>().GetComponent<SpriteRenderer>().sprite);
    }

    /// <summary>
    /// Each row gives a hazard type, the name the sponge's active state object must take, and a
    /// sound that must be playing; None means no sound is checked.
    /// </summary>
    [Theory]
    [InlineData(typeof(IcePick), "Frozen", Enums.Sound.SpongeFreeze)]
    [InlineData(typeof(Bomb), "Burned", Enums.Sound.None)]
    [InlineData(typeof(HulkHand), "Smashed", Enums.Sound.None)]
    [InlineData(typeof(HulkHand1), "Smashed", Enums.Sound.None)]
    [InlineData(typeof(WolverineKnives), "Sliced", Enums.Sound.WolverineKnives)]
    [InlineData(typeof(Spider), "Oh", Enums.Sound.SpiderWeb)]
    [InlineData(typeof(Enemy), "Oh", Enums.Sound.SpongeScream)]
    [InlineData(typeof(FireBall), "Burned", Enums.Sound.SetOnFire)]
    public void EachHazardHitsTheSpongeItsOwnWay(Type hazard, string state, Enums.Sound sound)
    {
        var level = StartLevel(Enums.SceneName.Level1);
        var sponge = level.Sponge.ActiveStateObject.GetComponent<Collider2D>();
        var hit = Part(hazard.Name, true, hazard);

        // Enemy and any subclass of it hit through a collision, the others through a trigger, so
        // the message sent follows the type.
        if (typeof(Enemy).IsAssignableFrom(hazard))
        {
            hit.SendMessage("OnCollisionEnter2D", new Collision2D(sponge));
        }
        else
        {
            hit.SendMessage("OnTriggerEnter2D", sponge);
        }

        Assert.Equal(state, level.Sponge.ActiveStateObject.name);
        Assert.True(sound == Enums.Sound.None || IsPlaying(sound));
        // After 0.6 s of game time the loss reaches the dialog's label.
        Engine.Frame(0.6f);
        Assert.Equal("You lose..", level.Dialog.LevelInfoText.text);
    }

    [Fact]
    public void ATouchColliderTriggerIsNoHit()
    {
        var level = StartLevel(Enums.SceneName.Level1);
        var touch = Part("Touch", true, typeof(CircleCollider2D));
        touch.tag = "TouchCollider";
        // The touch collider hangs under the sponge but carries the TouchCollider tag, and a
        // spider entering it leaves the sponge Normal.
        touch.transform.parent = level.Sponge.transform;

        Part("Spider", true, typeof(Spider)).SendMessage("OnTriggerEnter2D", touch.GetComponent<Collider2D>());

        Assert.Equal("Normal", level.Sponge.ActiveStateObject.name);
    }

    [Fact]
    public void AnEnemyKeepsItsSpeedBetweenTheLimitsAndFacesItsWay()
    {
        var enemy = Part("Enemy", true, typeof(Rigidbody2D), typeof(Enemy)).GetComponent<Enemy>();
        enemy.MinimumVelocity = 3f;
        var body = enemy.GetComponent<Rigidbody2D>();
        // MinimumVelocity 3 lifts a body at rest to (3, 3) in one frame: each axis is raised to
        // the limit.
        Engine.Frame();
        Assert.Equal(new Vector2(3f, 3f), body.velocity);

        // x = -1 is raised to -3, keeping its sign, and y = 20 is held to 15, a ceiling this test
        // never sets, so it is Enemy's default. Moving left gives rotation y 0, moving right 180.
        body.velocity = new Vector2(-1f, 20f);
        Engine.Frame();
        Assert.Equal(new Vector2(-3f, 15f), body.velocity);
        Assert.Equal(0f, enemy.transform.rotation.eulerAngles.y);
        body.velocity = new Vector2(8f, -20f);
        Engine.Frame();
        Assert.Equal(new Vector2(8f, -15f), body.velocity);
        Assert.Equal(180f, enemy.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void ABombTurnsSolidInTheFrameAndExplodesBelowItsHeight()
    {
        var camera = LevelScene.AddCamera();
        camera.transform.position = new Vector3(1f, 0f, -10f);
        // Built inactive so the limits, offset and position are in place before the bomb wakes.
        var bomb = Part("Bomb", false, typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Bomb)).GetComponent<Bomb>();
        bomb.MinmumYToExplode = bomb.MaximumYToExplode = -2f;
        bomb.ShadowOffest = new Vector3(0f, -1f, 0f);
        bomb.transform.position = new Vector3(1f, 5f, 0f);
        bomb.gameObject.SetActive(true);
        var collider = bomb.GetComponent<CircleCollider2D>();
        Engine.Frame();
        var shadow = Object.FindObjectOfType<AlphaByDistance>();
        // The shadow takes the bomb's x of 1 but sits at the explode height plus the offset, -2 +
        // -1 = -3, not under the bomb's y of 5.
        Assert.Equal(new Vector3(1f, -3f, 0f), shadow.transform.position);
        Assert.True(collider.isTrigger);

        // Leaving the wall turns the trigger into a solid collider and starts the falling sound.
        bomb.gameObject.SendMessage("OnTriggerExit2D", Wall());
        Assert.False(collider.isTrigger);
        Assert.True(IsPlaying(Enums.Sound.BombFalling));
        Engine.Frame();
        Assert.Null(Object.FindObjectOfType<ParticleSystem>());
        // At y = -2.5 the bomb is below its -2 limit, so the next 0.05 s frame sets it off.
        bomb.transform.position = new Vector3(1f, -2.5f, 0f);
        Engine.Frame(0.05f);

        Assert.NotNull(Object.FindObjectOfType<ParticleSystem>());
        Assert.True(IsPlaying(Enums.Sound.SpongeExplosion));
        Assert.False(bomb.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1f, collider.radius);
        // Compared with == rather than Assert.Null: the variable still holds the destroyed object,
        // and only the engine's equality reports it as null.
        Assert.True(shadow == null);
        // Three more 0.05 s frames switch the collider off; ten 0.1 s frames later the bomb is
        // gone and the camera, placed at x = 1, is back at x = 0.
        Engine.Frame(0.05f, 3);
        Assert.False(collider.enabled);
        Engine.Frame(0.1f, 10);
        Assert.True(bomb == null);
        Assert.Equal(0f, camera.transform.position.x);
    }

    [Fact]
    public void AnIcePickHangsThenShakesAndFallsAgain()
    {
        // No Rigidbody2D is added here, yet one is read below, so it comes with IcePick.
        var pick = Part("IcePick", true, typeof(CircleCollider2D), typeof(IcePick)).GetComponent<IcePick>();
        pick.MinRandomSeconds = pick.MaxRandomSeconds = 2;
        var body = pick.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0f, -6f);
        Engine.Frame();

        // Leaving the wall stops the pick: gravity off, drag 15 and its speed halved from -6 to
        // -3.
        pick.gameObject.SendMessage("OnTriggerExit2D", Wall());
        Assert.Equal(0f, body.gravityScale);
        Assert.Equal(15f, body.drag);
        Assert.Equal(new Vector2(0f, -3f), body.velocity);
        // With a fixed 2 s wait the shaking sound has not started after 1.5 s and has after 2 s.
        Engine.Frame(0.5f, 3);
        Assert.False(IsPlaying(Enums.Sound.IcePickShaking));
        Engine.Frame(0.5f);
        Assert.True(IsPlaying(Enums.Sound.IcePickShaking));
        // Three more seconds restore gravity 1 and drag 0; a second wall exit then destroys the
        // pick by the next frame.
        Engine.Frame(0.1f, 30);
        Assert.Equal(1f, body.gravityScale);
        Assert.Equal(0f, body.drag);

        pick.gameObject.SendMessage("OnTriggerExit2D", Wall());
        Engine.Frame();
        Assert.True(pick == null);
    }

    [Theory]
    [InlineData(typeof(HulkHand))]
    [InlineData(typeof(HulkHand1))]
    public void AHandStopsSmashesAndRisesWhileItsShadowFadesIn(Type hand)
    {
        var hulk = Part(hand.Name, false, typeof(CircleCollider2D), typeof(Rigidbody2D), hand);
        hulk.transform.position = new Vector3(0f, 10f, 0f);
        hulk.SetActive(true);
        var body = hulk.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0f, -8f);
        Engine.Frame();
        Engine.Frame();
        var shadow = Object.FindObjectOfType<AlphaByDistance>();
        // At y 10 the shadow sits at y 0, fully clear; at y 5, half that height, its alpha is 0.5.
        Assert.Equal(0f, shadow.transform.position.y);
        Assert.Equal(0f, shadow.GetComponent<SpriteRenderer>().color.a);
        hulk.transform.position = new Vector3(0f, 5f, 0f);
        Engine.Frame();
        Assert.Equal(0.5f, shadow.GetComponent<SpriteRenderer>().color.a, 3);

        // The first wall exit smashes: gravity off and the speed halved from -8 to -4. After 3 s
        // gravity is -1, so the hand rises.
        hulk.SendMessage("OnTriggerExit2D", Wall());
        Assert.True(IsPlaying(Enums.Sound.HulkSmash));
        Assert.Equal(0f, body.gravityScale);
        Assert.Equal(new Vector2(0f, -4f), body.velocity);
        Engine.Frame(0.1f, 30);
        Assert.Equal(-1f, body.gravityScale);

        // The second exit removes both the hand and its shadow.
        hulk.SendMessage("OnTriggerExit2D", Wall());
        Engine.Frame();
        Assert.True(hulk == null);
        Assert.True(shadow == null);
    }

    [Fact]
    public void ASpiderSlidesDownAndBackUpThenLeaves()
    {
        // Built inactive so both tweens and the finish callback are attached before the spider
        // starts; SlideUp is disabled so only SlideDown runs first.
        var spider = Part("Spider", false, typeof(CircleCollider2D), typeof(Spider)).GetComponent<Spider>();
        spider.SlideDown = spider.gameObject.AddComponent<TweenPosition>();
        spider.SlideUp = spider.gameObject.AddComponent<TweenPosition>();
        spider.SlideUp.enabled = false;
        // When the slide down ends, SetCollider leaves the collider enabled as a trigger, per the
        // asserts below, and SlideUp starts.
        spider.SlideDown.onFinished.Add(new EventDelegate(() =>
        {
            spider.SetCollider();
            spider.SlideUp.Play(true);
        }));
        spider.transform.position = new Vector3(2f, 5f, 0f);
        spider.gameObject.SetActive(true);

        // The collider stays off while sliding down. The spider reaches (2, -2) after 1 s, rises
        // to (2, 8.25) by 2 s and is destroyed there.
        Engine.Frame(0.5f);
        Assert.False(spider.CachedCollider.enabled);
        Assert.Equal(new Vector3(2f, 1.75f, 0f), spider.transform.position);
        Engine.Frame(0.5f);
        Assert.Equal(new Vector3(2f, -2f, 0f), spider.transform.position);
        Assert.True(spider.CachedCollider.enabled);
        Assert.True(spider.CachedCollider.isTrigger);
        Engine.Frame(0.5f);
        Assert.True(spider != null);
        Engine.Frame(0.5f);
        Assert.Equal(new Vector3(2f, 8.25f, 0f), spider.transform.position);
        Assert.True(spider == null);
    }

    [Fact]
    public void KnivesLeaveOnceTheirSliceEnds()
    {
        var knives = Part("Knives", false, typeof(WolverineKnives)).GetComponent<WolverineKnives>();
        knives.Slice = knives.gameObject.AddComponent<TweenPosition>();
        knives.Slice.to = new Vector3(4f, 0f, 0f);
        knives.gameObject.SetActive(true);

        // The knives start at the origin, so half a second into the slice toward (4, 0) they are
        // halfway, at x = 2; at 1 s the slice ends and they are destroyed.
        Engine.Frame(0.5f);
        Assert.Equal(new Vector3(2f, 0f, 0f), knives.transform.position);
        Engine.Frame(0.5f);

        Assert.True(knives == null);
    }

    /// <summary>
    /// Each path is one unit long on the x axis, from x to x + 1.
    /// </summary>
    private static iTweenPath Path(float x)
    {
        var path = Part("Path").AddComponent<iTweenPath>();
        path.nodes.Add(new Vector3(x, 0f, 0f));
        path.nodes.Add(new Vector3(x + 1f, 0f, 0f));
        return path;
    }

    [Fact]
    public void TheTutorialWalksItsPathsToTheEndingLabel()
    {
        // BuildLevel rather than StartLevel, so no start button is pressed.
        var level = LevelScene.BuildLevel(Enums.SceneName.Level1);
        level.Sponge.gameObject.SetActive(false);
        var tutorial = Part("Tutorial", false).AddComponent<GameTutorial>();
        tutorial.Wipe = level.Wipe;
        tutorial.Sponge = level.Sponge.gameObject;
        tutorial.DummySponge = Part("DummySponge");
        tutorial.Enemy = Part("Enemy", false);
        tutorial.NextLabelStart = Part("NextLabel", false);
        tutorial.EndingLabel = Part("EndingLabel", false);
        tutorial.EnterPath = Path(0f);
        tutorial.CleanPath = Path(1f);
        tutorial.ExitPath = Path(2f);
        tutorial.DonePath = Path(3f);
        tutorial.gameObject.SetActive(true);

        // After 2.5 s the real sponge is back and the dummy gone. Ten more seconds bring the enemy
        // and next label; eight more show the ending label, with the tutorial at (4, 0), the last
        // node of DonePath.
        Engine.Frame(0.5f, 5);
        Assert.True(level.Sponge.gameObject.activeSelf);
        Assert.False(tutorial.DummySponge.activeSelf);
        Assert.True(level.Sponge.enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(tutorial.Enemy.activeSelf);
        Engine.Frame(0.5f, 20);
        Assert.True(tutorial.Enemy.activeSelf);
        Assert.True(tutorial.NextLabelStart.activeSelf);
        Assert.False(tutorial.EndingLabel.activeSelf);
        Engine.Frame(0.5f, 16);

        Assert.True(tutorial.EndingLabel.activeSelf);
        Assert.Equal(new Vector3(4f, 0f, 0f), tutorial.transform.position);
    }

    [Fact]
    public void TheViewportCameraFitsTheFrameBetweenItsCorners()
    {
        Screen.width = Screen.height = 1000;
        LevelScene.AddCamera();
        var viewport = Part("Viewport", true, typeof(UIViewport)).GetComponent<UIViewport>();
        viewport.topLeft = Part("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-4f, 0f, 0f);
        viewport.bottomRight = Part("BottomRight").transform;
        viewport.bottomRight.position = new Vector3(-2f, -3f, 0f);
        viewport.fullSize = 5f;

        Engine.Frame();

        var rect = viewport.camera.rect;
        // The expected fractions fit a square screen whose camera spans -5 to 5 on both axes: x =
        // (-4 + 5) / 10 = 0.1, width = 2 / 10 = 0.2, y = (-3 + 5) / 10 = 0.2, height = 3 / 10 =
        // 0.3.
        Assert.Equal(new[] { 0.1f, 0.2f, 0.2f, 0.3f }, new[] { rect.x, rect.y, rect.width, rect.height }, new Tolerance());
        // 1.5 is 0.3 × fullSize 5, and also half the 3 units between the corners.
        Assert.Equal(1.5f, viewport.camera.orthographicSize, 3);
    }

    /// <summary>
    /// Two floats within 1e-4 count as equal, so fractions computed in float match their decimal
    /// values.
    /// </summary>
    private class Tolerance : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b)
        {
            return Math.Abs(a - b) < 1e-4f;
        }

        public int GetHashCode(float value)
        {
            // Every value hashes alike, since values equal under the tolerance must share a hash.
            return 0;
        }
    }
}
