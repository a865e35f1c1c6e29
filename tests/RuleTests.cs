/*
 * Checks gameplay rules through the Harness base. Each test sets up the scene by placing the
 * player, disabling enemies or adding a wall, runs it forward with Play steps, then checks flags,
 * animator states, counted posts and the log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: their branches and limits.</summary>
public class RuleTests : Harness
{
    [Fact]
    public void JumpNeedsCooldownAndATapGivesAShortHop()
    {
        Play("40", "1 Space", "1");
        float top = 0;
        for (int i = 0; i < 12; i++) { Play("1"); top = Mathf.Max(top, Player.transform.position.y); }
        Assert.InRange(top, 0.6f, 1f);
        Play("1 Space", "25");
        // Only one jump post exists after the second Space, so that press produced none; the third
        // Space, after the 25 step, adds the second.
        Assert.Equal(1, Posts("Jump on Player"));
        Play("1 Space", "1");
        Assert.Equal(2, Posts("Jump on Player"));
    }

    [Fact]
    public void CatchNeedsLineOfSight()
    {
        // The wall at x 46 stands two units past the player at 44; no DetectionBox post and canAct
        // still true mean no catch happened.
        var wall = new GameObject("TestWall") { layer = Scenes.Wall };
        wall.transform.localPosition = new Vector3(46, 1.5f, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 3);
        PutPlayer(44);
        Play("60");
        Assert.Equal(0, Posts("PlayerDetected on DetectionBox"));
        Assert.True(Player.canAct);
    }

    [Fact]
    public void DoorStaysShutWhileOneRequiredEnemyStands()
    {
        var door = Find<Door>();
        // Only entries 0 and 1 are disabled, so any later required enemy still stands and keeps
        // the door closed.
        door.requiredEnemies[0].gameObject.SetActive(false);
        door.requiredEnemies[1].gameObject.SetActive(false);
        Play("2");
        Assert.True(door.GetComponent<Collider2D>().enabled);
        Assert.Equal("Closed", door.GetComponent<Animator>().currentState);
        Assert.Equal("OriginSpawnPoint", Find<RespawnManager>().lastCheckpoint.name);
    }

    [Fact]
    public void ResetSkipsDestroyedEnemiesAndPutsMovedOnesBack()
    {
        var drone = Find<DroneEnemy>();
        // Drones are dropped from the door's list rather than disabled, so the drone stays active
        // while the rest are out of play.
        foreach (var e in Find<Door>().requiredEnemies.Where(e => !(e is DroneEnemy)).ToList()) e.gameObject.SetActive(false);
        Find<Door>().requiredEnemies.RemoveAll(e => e is DroneEnemy);
        Play("20");
        // The Driver is gone after 20 steps, so ResetEnemies must pass over it without throwing.
        Assert.Null(Find<Enemy>("Driver"));
        Find<RespawnManager>().ResetEnemies();
        Assert.Equal(28f, drone.transform.position.x, 3);
        Assert.Contains("Enemies Reset", Log);
        Assert.DoesNotContain("Exception", Log);
    }

    [Theory]
    [InlineData("Driver", 50.2f, 54.2f)]
    [InlineData("Drone", 28.5f, 32.5f)]
    [InlineData("Probe", 59.2f, 55.2f)]
    public void TakeDownNeedsThePlayerStillInRange(string enemy, float near, float away)
    {
        // The player starts in range, then moves out before Q; for the Probe, the away position
        // lies left of near, at 55.2 against 59.2.
        PutPlayer(near);
        Play("2");
        PutPlayer(away);
        Play("2", "1 Q", "1");
        Assert.True(Player.canAct);
        Assert.Equal(0, Posts("Kill\\w+ on " + enemy));
    }

    [Theory]
    [InlineData(0.5f, "DeathDown", "KillDroneBot")]
    [InlineData(2.6f, "DeathUp", "KillDroneTop")]
    public void DroneDeathDependsOnThePlayersHeight(float height, string death, string sound)
    {
        // At height 0.5 the drone plays DeathDown with KillDroneBot; at 2.6 it plays DeathUp with
        // KillDroneTop.
        PutPlayer(28.5f, height);
        Play("2", "1 Q", "1");
        Assert.Equal(death, Find<DroneEnemy>().GetComponent<Animator>().currentState);
        Assert.Equal(1, Posts(sound + " on Drone"));
        Play("70");
        Assert.Null(Find<DroneEnemy>());
    }
}
