/*
 * Plays the example's jobs through its scenes with input lines and then checks state: the menu's
 * buttons and panels, and in the level the player's moves, throwing, vents, enemies, kills,
 * respawn, doors, plants, parallax and sound. Every test gets a freshly loaded scene from Harness,
 * so positions and counts start from the scene's opening state. PutPlayer places the player before
 * the first input where a spot matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, played through the example's scenes.</summary>
public class MenuTests : Harness
{
    /// <summary>
    /// Starts in the Menu scene instead of the Harness default.
    /// </summary>
    public MenuTests() : base("Menu") { }

    [Fact]
    public void CreditsBackHoverPlayAndExit()
    {
        Play("hover Credits", "10");
        // The third argument is xUnit's decimal precision: the scale must round to 1.100 while
        // hovered and to 1.000 after leaving.
        Assert.Equal(1.1f, Go("Credits").transform.localScale.x, 3);
        Play("leave Credits", "10");
        Assert.Equal(1f, Go("Credits").transform.localScale.x, 3);
        Play("click Credits");
        Assert.Equal("ButtonLeft", Find<Animator>("Play").currentState);
        Assert.Equal("Credits", Find<Animator>("CreditsPanel").currentState);
        Assert.NotNull(Go("Back"));
        Play("click Back");
        Assert.Equal("ButtonRight", Find<Animator>("Exit").currentState);
        Assert.Equal("CreditsUp", Find<Animator>("CreditsPanel").currentState);
        Assert.Null(Go("Back"));
        Play("click Exit");
        // Exit only raises Application.quitRequested, so the scene keeps running and Play can
        // still load the level.
        Assert.True(Application.quitRequested);
        Play("click Play", "1");
        Assert.NotNull(Player);
    }
}

public class LevelTests : Harness
{
    [Fact]
    public void RunFacesAndJumpLandsOnce()
    {
        Play("40 Right");
        Assert.InRange(Player.transform.position.x, 3.8f, 4.2f);
        // playerBody's x scale shows the facing: -1 after running right, 1 after one Left.
        Assert.Equal(-1f, Player.playerBody.transform.localScale.x);
        Play("1 Left");
        Assert.Equal(1f, Player.playerBody.transform.localScale.x);
        Play("25 Space");
        Assert.True(Player.transform.position.y > 2.5f);
        Play("40");
        Assert.Equal(0.5f, Player.transform.position.y, 2);
        // Posts anchors its pattern at the line end, so Jump on Player does not also count Jump on
        // PlayerBody.
        Assert.Equal(1, Posts("Jump on Player"));
        Assert.Equal(1, Posts("FallImpact on Player"));
        Assert.Contains("Anim play", Log);
    }

    [Fact]
    public void CeilingClimbHoldsAndEndsOffTheEdge()
    {
        PutPlayer(15);
        Play("40", "9 Space", "1", "20 Space");
        Assert.True(Player.isClimbingCeiling);
        // Gravity shows the climb: -1 while holding the ceiling, 4 after running off its edge.
        Assert.Equal(-1f, Player.rb.gravityScale);
        Assert.Equal(1, Posts("GrabCeiling on Player"));
        Assert.InRange(Player.transform.position.y, 2.4f, 2.5f);
        Play("40 Space Right");
        Assert.False(Player.isClimbingCeiling);
        Assert.Equal(4f, Player.rb.gravityScale);
        Assert.True(Posts("ClimbCeiling on PlayerBody") > 0);
    }

    [Fact]
    public void PickupThrowBounceAndKill()
    {
        PutPlayer(7);
        Play("5");
        Assert.Equal("EUp", Find<Animator>("EPrompt").currentState);
        Assert.Equal(1f, Find<WeaponSpawner>().GetComponent<Renderer>().sharedMaterial.GetFloat("_alphaValue"));
        Play("1 E mouse 400 600");
        Assert.NotNull(Go("Wrench(Clone)"));
        Assert.Equal(new Vector2(7, 1.5f), (Vector2)Player.throwArea.transform.position);
        Play("1 Mouse0", "1");
        Assert.False(Player.canThrowGear);
        Assert.NotNull(Find<Gear>());
        Play("150");
        Assert.Null(Find<Gear>());
        // The argument is a regex fragment, so the clone's parentheses are escaped; six bounce
        // posts and six Spark clones are expected.
        Assert.Equal(6, Posts("GearBounce on Gear\\(Clone\\)"));
        Assert.Equal(6, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Spark(Clone)"));
        Play("1 E", "1 Mouse0 mouse 1780 390", "150");
        // The != null uses UnityEngine.Object's operator, which also counts a destroyed drone as
        // null.
        Assert.False(Find<DroneEnemy>() != null);
        Assert.Equal(1, Posts("KillGear on Gear\\(Clone\\)"));
    }

    [Fact]
    public void VentMovesThePlayerToTheLinkedVent()
    {
        var material = Find<Vent>().GetComponent<Renderer>().sharedMaterial;
        Assert.True(material.HasFloat("_alphaValue"));
        PutPlayer(36);
        Play("5");
        Assert.Equal(1f, material.GetFloat("_alphaValue"));
        Play("1 E");
        // Pressing E at x 36 moves the player to the linked vent at x 40, and both vents play
        // Vent.
        Assert.Equal(40f, Player.transform.position.x, 2);
        Assert.Equal("Vent", Find<Animator>("VentA").currentState);
        Assert.Equal("Vent", Find<Animator>("VentB").currentState);
        Assert.Equal(1, Posts("EnterVent on VentA"));
        Play("20 Right");
        Assert.Equal(0f, material.GetFloat("_alphaValue"));
        Assert.Equal("EDown", Find<Animator>("EPrompt").currentState);
    }

    [Fact]
    public void PatrolMovesTiltsAndTurnsAtAWall()
    {
        var driver = Find<MoveEnemy>();
        Play("50");
        // With precision 1, x must round to 47.0 after "50", and the tilt must round to 6.0
        // degrees about z.
        Assert.Equal(47f, driver.transform.position.x, 1);
        Assert.Equal(6f, driver.transform.localRotation.eulerAngles.z, 1);
        Assert.Equal(1, Posts("Drive on Driver"));
        Assert.Equal(1, Posts("DroneProp on Drone"));
        int frames = 0;
        // Steps by "1" inputs until the driver stops at the wall. It then turns to moveDirection
        // 1, takes 36 to 38 inputs to flip its x scale, and takes as many again to drive on.
        while (driver.canMove) { Play("1"); frames++; }
        Assert.Equal(1, Posts("DriveChangeDirection on Driver"));
        Assert.Equal(1f, driver.moveDirection);
        for (frames = 0; driver.transform.localScale.x > 0; frames++) Play("1");
        Assert.InRange(frames, 36, 38);
        for (frames = 0; !driver.canMove; frames++) Play("1");
        Assert.InRange(frames, 36, 38);
    }

    [Fact]
    public void ConesMirrorAndSwingEveryEightSeconds()
    {
        var probe = Find<ProbeEnemy>().detectionBox.transform;
        var camera = Find<CameraEnemy>().detectionBox.transform;
        Play("400");
        Assert.Equal(1, Posts("ProbeRotate on Probe"));
        Play("150");
        Assert.Equal(-1f, probe.localScale.x);
        // eulerAngles reads 0 to 360, so the camera's later swing to -16 degrees shows as 344; the
        // probe mirrors by x scale instead.
        Assert.Equal(16f, camera.rotation.eulerAngles.z, 2);
        Play("400");
        Assert.Equal(1f, probe.localScale.x);
        Assert.Equal(344f, camera.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void AssassinationFromBehind()
    {
        var driver = Find<MoveEnemy>();
        PutPlayer(50.2f);
        Play("2", "1 Q", "1");
        // During the kill from x 50.2 the player cannot act and PlayerSound's sprite is hidden.
        // Both come back once the driver is deactivated after the "20" input.
        Assert.False(Player.canAct);
        Assert.False(Find<PlayerSound>().GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("Death2", driver.GetComponent<Animator>().currentState);
        Assert.Equal(1, Posts("KillDriver on Driver"));
        Play("40");
        Assert.True(driver.gameObject.activeSelf);
        Assert.NotNull(Go("Spark(Clone)"));
        Play("20");
        Assert.False(driver.gameObject.activeSelf);
        Assert.True(Player.canAct);
        Assert.True(Find<PlayerSound>().GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void CaughtThenRespawnedAtTheCheckpoint()
    {
        var driver = Find<MoveEnemy>();
        PutPlayer(44);
        Play("30");
        Assert.Equal(1, Posts("PlayerDetected on DetectionBox"));
        Assert.False(Player.canAct);
        Assert.False(driver.canMove);
        float caughtAt = driver.transform.position.x;
        Play("120");
        // Caught at x 44, the player is back at the origin checkpoint (0, 0.5) after "120", while
        // the driver has moved on from where it stopped.
        Assert.Equal(new Vector2(0, 0.5f), (Vector2)Player.transform.position);
        Assert.True(driver.transform.position.x > caughtAt);
        Assert.True(driver.canMove);
        Assert.True(Player.canAct);
    }

    [Fact]
    public void CheckpointStartsAtOriginAndFollowsThePlayerIn()
    {
        var respawn = Find<RespawnManager>();
        Assert.Equal("OriginSpawnPoint", respawn.lastCheckpoint.name);
        PutPlayer(1.5f);
        Play("10 Right");
        Assert.Equal("OriginSpawnPoint", respawn.lastCheckpoint.name);
        // The checkpoint keeps its name but moves to x between 2.1 and 2.3, so the origin point
        // itself follows the player in.
        Assert.InRange(respawn.lastCheckpoint.position.x, 2.1f, 2.3f);
    }

    [Fact]
    public void ClearedRoomOpensTheDoorAndGrowsARespawnPoint()
    {
        var door = Find<Door>();
        // Deactivating every required enemy clears the room; after "2" the door's collider is off
        // and it plays Open.
        foreach (var e in door.requiredEnemies.ToList()) e.gameObject.SetActive(false);
        Play("2");
        Assert.False(door.GetComponent<Collider2D>().enabled);
        Assert.Equal("Open", door.GetComponent<Animator>().currentState);
        Assert.Null(Find<Enemy>("Probe"));
        var tree = Find<RespawnManager>().lastCheckpoint;
        Assert.Equal("Tree(Clone)", tree.name);
        Assert.Equal(new Vector2(78, 0), (Vector2)tree.position);
        // The new respawn Tree clone at (78, 0) gets a ring of eight plants within 5 units. After
        // "40" the plant at 77, nearer the tree, is larger than the one at 74.
        var ring = Object.FindObjectsOfType<Plant>().Where(p => Mathf.Abs(p.transform.position.x - 78) <= 5).ToList();
        Assert.Equal(8, ring.Count);
        Play("40");
        float Scale(float x) => ring.First(p => Mathf.Abs(p.transform.position.x - x) < 0.01f).transform.localScale.x;
        Assert.True(Scale(77) > Scale(74));
    }

    [Fact]
    public void NatureBurstGrowsTreeAndRingsOnFloorsAndCeilings()
    {
        Play("1 E", "30");
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Tree(Clone)" && t.position.x == 88);
        var plants = Object.FindObjectsOfType<Plant>().Select(p => p.transform).Where(t => Mathf.Abs(t.position.x - 88) < 5).ToList();
        Assert.Contains(plants, t => t.rotation.eulerAngles.z == 180);
        Assert.Contains(plants, t => t.rotation.eulerAngles.z == 0);
        // Floor plants stand upright at y 0.05 and ceiling plants hang turned 180 degrees at y
        // 4.95; no y scale falls strictly between 0.5 and 0.7.
        Assert.All(plants, t => Assert.Equal(t.rotation.eulerAngles.z == 180 ? 4.95f : 0.05f, t.position.y, 3));
        Assert.All(plants, t => Assert.True(Mathf.Abs(t.localScale.y) <= 0.5f || Mathf.Abs(t.localScale.y) >= 0.7f));

        // Under a rounded ceiling the plants still hang, tilted along its surface.
        var dome = new GameObject("TestDome") { layer = Scenes.Ground };
        // Centred at y 6 with radius 1.5, the dome reaches down to 4.5, below where ceiling plants
        // sat at 4.95.
        dome.transform.localPosition = new Vector3(88, 6, 0);
        dome.AddComponent<CircleCollider2D>().radius = 1.5f;
        Play("1", "1 E", "30");
        var hanging = Object.FindObjectsOfType<Plant>().Select(p => p.transform.rotation.eulerAngles.z).Where(z => z != 0).ToList();
        Assert.Contains(hanging, z => z != 180);
        Assert.All(hanging, z => Assert.InRange(z, 120, 240));
    }

    [Fact]
    public void PlantTrailDropsBehindEverySpawnDistance()
    {
        Play("45 Right", "1");
        var trail = Object.FindObjectsOfType<Plant>().Select(p => p.transform.position.x).OrderBy(x => x).ToList();
        Assert.Equal(3, trail.Count);
        // The two lowest plants lie 2 apart, at -0.5 and 1.5; each shows one of the sprites in its
        // own plants list.
        Assert.Equal(-0.5f, trail[0], 2);
        Assert.Equal(1.5f, trail[1], 1);
        Assert.All(Object.FindObjectsOfType<Plant>(), p => Assert.Contains(p.GetComponent<SpriteRenderer>().sprite, p.plants));
    }

    [Fact]
    public void ParallaxFollowsByStrengthAndLeapfrogs()
    {
        PutPlayer(10);
        Play("1");
        Assert.Equal(9f, Go("FarHills").transform.position.x, 2);
        Assert.Equal(5f, Go("NearTrees").transform.position.x, 2);
        // NearTrees(Clone) sits 20 ahead of NearTrees. At player x 50 the original has moved up to
        // 45, past that clone's first place.
        Assert.Equal(25f, Go("NearTrees(Clone)").transform.position.x, 2);
        PutPlayer(50);
        Play("2");
        Assert.Equal(45f, Go("NearTrees").transform.position.x, 2);
    }

    [Fact]
    public void SoundManagerReverbAndAnimationSounds()
    {
        var first = WwiseManager.SoundManagerInstance;
        Object.Instantiate(first.gameObject, Vector3.zero, Quaternion.identity);
        Play("1");
        // A second sound manager is instantiated; one input later the first is still the instance
        // and only one WwiseManager is left.
        Assert.Same(first, WwiseManager.SoundManagerInstance);
        Assert.Single(Object.FindObjectsOfType<WwiseManager>());
        Assert.Contains("RTPC RoomSize = 1", Log);
        Play("120 Right");
        Assert.Contains("RTPC RoomSize = 4", Log);
        Assert.True(Posts("Footstep on PlayerBody") > 1);
        Play("40", "25 Space", "40");
        // Jump and FallImpact are posted once each on PlayerBody here, and Footstep more than
        // once.
        Assert.Equal(1, Posts("Jump on PlayerBody"));
        Assert.Equal(1, Posts("FallImpact on PlayerBody"));
    }
}
