/*
 * Exercises room gameplay end to end through the GameTest helpers. Each test calls StartGame,
 * advances time with Run scripts or single Engine.Step frames, then finds components by name or by
 * scanning Engine.World(). The tests cover enemy sight and firing rhythm, an off-mesh-link
 * crossing, enemy health and headshot damage, kill scoring and door opening, the rolling set of
 * spawned rooms, and breakable props. Shared values are read through static singletons such as
 * ScoreTracker.scoreBoard and RoomSpawner.roomSpawner.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomTests : GameTest
{
    /// <summary>
    /// Re-queries the world each time it is enumerated, so it reflects enemies spawned or destroyed
    /// since the last use.
    /// </summary>
    static IEnumerable<EnemyStats> Enemies => Engine.World().Select(g => g.GetComponent<EnemyStats>()).Where(s => s != null);

    [Fact]
    public void EnemiesSeeThePlayerAndFireBurstsOfFour()
    {
        StartGame();
        // Raised so the player survives being shot while the firing rhythm is measured.
        ScoreTracker.scoreBoard.health = 100000;
        Run("pad 1 0 0 0", "wait 1.6", "pad 0 0 0 0", "wait 3");
        // A drop in health shows at least one enemy has fired.
        Assert.True(ScoreTracker.scoreBoard.health < 100000);
        var weapon = Engine.World().Select(g => g.GetComponent<EnemyWeapon>())
            .First(w => w != null && w.enemyController.GetComponent<EnemyMovement>().playerSeen);
        var shots = new List<int>();
        bool ready = weapon.readyToShoot;
        for (int frame = 0; frame < 240; frame++)
        {
            Engine.Step();
            // A shot is counted on the frame where readyToShoot goes from true to false.
            if (ready && !weapon.readyToShoot) shots.Add(frame);
            ready = weapon.readyToShoot;
        }
        var gaps = shots.Zip(shots.Skip(1), (a, b) => b - a).ToList();
        // A gap over 30 frames marks a pause between bursts. For shots at frames 0, 10, 20, 30 and
        // 90, gap index 3 (60 frames) is a pause.
        var pauses = Enumerable.Range(0, gaps.Count).Where(i => gaps[i] > 30).ToList();
        Assert.True(pauses.Count >= 2);
        // Pauses at gap indices 3 and 7 mean exactly four shots fell between them.
        Assert.All(pauses.Zip(pauses.Skip(1), (a, b) => b - a), shotsBetween => Assert.Equal(4, shotsBetween));
        Assert.All(pauses, i => Assert.InRange(gaps[i], 55, 66));

        Assert.True(Get<TankTurret>("TankTurret").playerSeen);
        var gunner = Obj("EnemyGunner");
        Assert.Equal(gunner.GetComponent<EnemyGunner>().leftTarget.transform.position,
            gunner.GetComponent<Animator>().GetIKPosition(AvatarIKGoal.LeftHand));
        float bob = Obj("FlyingEnemy").GetComponent<FlyingEnemyScript>().EnemyBody.localPosition.y;
        Assert.InRange(bob, 0.5f, 1f);
    }

    [Fact]
    public void LinkEnemyCrossesTheOffMeshLink()
    {
        StartGame();
        var agent = Obj("LinkEnemy").GetComponent<UnityEngine.AI.NavMeshAgent>();
        bool onLink = false, crossed = false;
        // Stops as soon as a crossing is seen, with a limit of 600 frames.
        for (int frame = 0; frame < 600 && !crossed; frame++)
        {
            Engine.Step();
            // Latches true once the agent has been on the link at any point.
            onLink |= agent.isOnOffMeshLink;
            // Passing x = 32 only counts if the link was used first.
            crossed = onLink && agent.transform.position.x > 32f;
        }
        Assert.True(crossed);
    }

    [Fact]
    public void HealthFollowsDifficultyAndRoomsAndHeadshotsDouble()
    {
        StartGame();
        Assert.Equal(100, Get<EnemyStats>("LinkEnemy").resultantHealth);
        var linkEnemy = Enemies.First(e => e.name == "Enemy(Clone)" && e.room.name == "StartingRoom");
        Assert.Equal(100, linkEnemy.resultantHealth);
        // At least one enemy has more health than the 100 seen in the starting room.
        Assert.Contains(Enemies, e => e.resultantHealth == 104);

        // A bullet at head height (1.7) takes 50 of 100. The hit at 0.6 below takes 25 of the
        // remaining 50, half the head-height damage.
        Shoot(linkEnemy.transform.position + new Vector3(-1.5f, 1.7f, 0));
        Assert.Equal(50, linkEnemy.resultantHealth);
        Assert.Equal(50, linkEnemy.sliderController.GetComponent<Slider>().value);
        Assert.Contains(Engine.World(), g => g.name == "HitMarker(Clone)" && g.activeSelf && g.GetComponentInChildren<Text>().text == "50");

        Shoot(linkEnemy.transform.position + new Vector3(-1.5f, 0.6f, 0));
        Assert.Equal(25, linkEnemy.resultantHealth);
    }

    /// <summary>A player's bullet from the pool, flying right from the given point.</summary>
    void Shoot(Vector3 from)
    {
        var bullet = ObjectPool.pooler.GetPooledObject("Bullet");
        bullet.transform.position = from;
        bullet.transform.rotation = Quaternion.identity;
        bullet.SetActive(true);
        // Gives the bullet time to travel the 1.5 units to the enemy.
        Run("wait 0.3");
    }

    [Fact]
    public void KilledEnemiesScoreAndTheLastOneOpensTheNextDoor()
    {
        StartGame();
        var door = Get<BasicRoom>("StartingRoom").nextRoom.GetComponent<BasicRoom>().door.GetComponent<Animator>();
        // Each send deals 999 to an enemy head, enough for one kill. Two kills give 400 points,
        // which is 200 each.
        Run("send EnemyHead BulletHit 999", "send EnemyHead BulletHit 999", "wait 0.1");
        Assert.Equal(2, ScoreTracker.scoreBoard.enemiesKilled);
        Assert.Equal(400, OptionsManager.options.score);
        // The door stays shut while one enemy in the room is still alive.
        Assert.False(door.GetBool("Open"));
        var dead = Get<EnemyStats>("LinkEnemy");
        Assert.False(dead.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
        Assert.False(dead.GetComponent<CapsuleCollider>().enabled);

        Run("send EnemyHead BulletHit 999", "wait 0.1");
        Assert.True(door.GetBool("Open"));
        Run("wait 10");
        // Unity's == reports a destroyed object as null, so this shows the body was removed within
        // 10 seconds.
        Assert.True(dead == null);
    }

    [Fact]
    public void EnteringRoomThreeSpawnsTheNextAndRemovesTheOldest()
    {
        StartGame();
        var spawner = RoomSpawner.roomSpawner;
        Assert.Equal(4, spawner.roomsSpawned);
        var oldest = spawner.room1;
        var third = spawner.room3;
        // Moving into the third room triggers the next spawn and the removal of the oldest room.
        Obj("Player").transform.position = third.position + new Vector3(2, 0, 0);
        Run("wait 0.2");
        Assert.Equal(5, spawner.roomsSpawned);
        Assert.True(oldest == null);
        // The remaining rooms shift down, so the former third room now has roomNumber 2.
        Assert.Equal(2, third.GetComponent<BasicRoom>().roomNumber);
        Assert.True(spawner.room1.GetComponent<BasicRoom>().door.GetComponent<Animator>().GetBool("Close"));
        Assert.Equal("Rooms Spawned - 5", Get<Text>("RoomsText").text);
    }

    [Fact]
    public void WallAndCrateBreakAtZeroHealth()
    {
        StartGame();
        // The first 50 damage only shakes the wall. The second 50 breaks it, removes it and shows
        // the secret room.
        Run("send DestructableWall OnBulletHit 50", "wait 0.05");
        Assert.True(Get<DestructableWall>("DestructableWall").shaking);
        Assert.False(Obj("SecretRoom").activeSelf);
        Run("send DestructableWall OnBulletHit 50", "wait 0.1");
        Assert.True(Obj("SecretRoom").activeSelf);
        Assert.Null(GameObject.Find("DestructableWall"));

        Run("send Crate OnBulletHit 20", "wait 0.1");
        Assert.DoesNotContain(Engine.World(), g => g.name.StartsWith("Triangle"));
        Run("send Crate OnBulletHit 30", "wait 0.1");
        // 20 damage does not break the crate, but 50 in total breaks it into 12 pieces.
        Assert.Equal(12, Engine.World().Count(g => g.name.StartsWith("Triangle")));
        Run("wait 11");
        // After 11 seconds, neither the pieces nor the crate remain.
        Assert.DoesNotContain(Engine.World(), g => g.name.StartsWith("Triangle") || g.name == "Crate");
    }
}
