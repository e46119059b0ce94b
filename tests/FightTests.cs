/*
 * Runs the game's fight code against the stub engine. Each test builds a level with Game and
 * advances it with EngineHost.Run for seconds of game time or Step for one frame. It raises
 * trigger contacts between colliders with Enter, Stay and Exit, then reads health, animator flags,
 * NavMeshAgent stops and UI state. Most tests first run 1.2 seconds and then fetch a spawned enemy
 * by name with Spawned. Health is traced in steps of known damage, so the waits between hits and
 * the cooldowns they imply are part of what is tested. EnemyParts adds the lookup of the gunman's
 * Range child.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>Melee, weapons, guns, enemies, the hero's health and civilians, from scene 1.</summary>
public class FightTests : SceneTest
{
    /// <summary>
    /// First throws InvalidOperationException when no MyEnemyAI on an active object has that name,
    /// so this fails fast if the spawn has not happened yet.
    /// </summary>
    static MyEnemyAI Spawned(string name) => UnityEngine.Object.FindObjectsOfType<MyEnemyAI>().First(e => e.name == name);

    /// <summary>Level 1 one second in, with an enemy moved 5 units in front of the hero.</summary>
    static MyEnemyAI EnemyAhead(MyGameManager gm)
    {
        EngineHost.Run(1.2f);
        MyEnemyAI enemy = Spawned("Enemy");
        enemy.transform.position = gm.HERO[1].transform.position + new Vector3(0, 0, 5);
        return enemy;
    }

    /// <summary>
    /// FindChild looks at direct children only, so Gun must sit right under the hero; a missing
    /// child gives null and the GetComponent call throws NullReferenceException.
    /// </summary>
    static PlayerShooting Gun(MyGameManager gm) => gm.HERO[1].transform.FindChild("Gun").GetComponent<PlayerShooting>();

    [Fact]
    public void PunchesDamageEnemiesUntilTheyDie()
    {
        MyGameManager gm = Game(2);
        EngineHost.Run(1.2f);
        MyEnemyAI enemy = Spawned("Enemy");
        var swing = gm.HERO[1].GetComponent<IsHittingScript>();
        Collider fist = Body(gm.HERO[2]), body = Body(enemy.gameObject);
        // Contact with no swing started deals nothing: health is still 100 afterwards, so damage
        // depends on the flag that isHittingtrue sets.
        EngineHost.Stay(fist, body);
        Assert.Equal(100, enemy.CurrentHealth);

        swing.isHittingtrue();
        EngineHost.Stay(fist, body);
        // One contact clears isHitting, so a swing lands once: 100 - 20 = 80, and the health bar's
        // y scale becomes 80 / 100 = 0.8.
        Assert.False(swing.isHitting);
        Assert.Equal(80, enemy.CurrentHealth);
        Assert.Equal(0.8f, enemy.HealthBar.transform.localScale.y, 3);
        Assert.True(GameObject.Find("BloodSplash"));
        Assert.True(Find<AssignPArticleList>().HitSound.isPlaying);
        Assert.Same(gm.HERO[1], enemy.GetComponent<NavAgentMove>().FollowObject);
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
        // A second swing right after the first does nothing, and the loop below waits 0.8 seconds
        // between swings for that reason.
        swing.isHittingtrue();
        EngineHost.Stay(fist, body);
        Assert.Equal(80, enemy.CurrentHealth);
        // After the hit the agent stays stopped for at least 0.6 seconds and moves again by 0.8
        // seconds.
        EngineHost.Run(0.6f);
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
        EngineHost.Run(0.2f);
        Assert.False(enemy.GetComponent<NavMeshAgent>().isStopped);
        // That is 0.6 + 0.2 + 2.3 = 3.1 seconds after the hit, by which time the blood splash has
        // been removed.
        EngineHost.Run(2.3f);
        Assert.False(GameObject.Find("BloodSplash"));

        // Four more hits of 20 take the remaining 80 health to 0.
        for (int i = 0; i < 4; i++)
        {
            swing.isHittingtrue();
            EngineHost.Stay(fist, body);
            EngineHost.Run(0.8f);
        }
        Assert.True(enemy.isDead);
        Assert.False(enemy.forearm.activeSelf || body.enabled || enemy.GetComponent<NavAgentMove>().enabled);
        Assert.False(enemy.HealthBar.transform.parent.gameObject.activeSelf);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Dead") && enemy.GetComponent<Animator>().GetBool("PersonDead"));
        Assert.True(enemy.GetComponent<bl_MiniMapItem>().IconDestroyed);
        Assert.Equal("1 / 3", gm.GP.EnemyCounterText.text);
        // Damage to an already dead enemy must not count a second kill, so DeadCount stays at 1.
        enemy.EnemyDamage(20);
        Assert.Equal(1, gm.GP.DeadCount);
        // The corpse still exists 14 seconds on and is gone within the next 0.4; Object's bool
        // conversion turns false once the object is destroyed.
        EngineHost.Run(14);
        Assert.True(enemy);
        EngineHost.Run(0.4f);
        Assert.False(enemy);

        // The boss survives 14 hits of 20 (280) and dies on the 15th (300), with the same 0.8
        // seconds between hits as the punches above.
        MyEnemyAI boss = Spawned("Boss");
        for (int i = 0; i < 14; i++)
        {
            boss.EnemyDamage(20);
            EngineHost.Run(0.8f);
        }
        Assert.False(boss.isDead);
        boss.EnemyDamage(20);
        Assert.True(boss.isDead);
    }

    [Fact]
    public void WeaponsFollowTheSwordStateAndSelection()
    {
        MyGameManager gm = Game(1);
        var weapon = gm.HERO[1].GetComponent<ActiveWeapon>();
        var animator = gm.HERO[1].GetComponent<Animator>();
        // A hand counts only if both its collider and its WeaponHit are enabled; All is true when
        // handColliders is empty.
        bool FistsOn() => weapon.handColliders.All(f => f.GetComponent<CapsuleCollider>().enabled && f.GetComponent<WeaponHit>().enabled);
        bool BatOn() => weapon.BatWeapon.GetComponent<MeshCollider>().enabled && weapon.BatWeapon.GetComponent<WeaponHit>().enabled;
        Assert.True(FistsOn());
        Assert.False(BatOn());
        // The Sword flag takes effect on the next frame, which is why the Step comes before the
        // bat is checked.
        animator.SetBool("Sword", true);
        EngineHost.Step();
        Assert.False(FistsOn());
        Assert.True(BatOn());

        // While Sword is set, the first toggle keeps the bat and the second gives fists, until the
        // next Step reads Sword again and turns the bat back on.
        weapon.ChangePlayerWeaponState();
        Assert.False(FistsOn());
        Assert.True(BatOn());
        weapon.ChangePlayerWeaponState();
        Assert.True(FistsOn());
        Assert.False(BatOn());
        EngineHost.Step();
        Assert.True(BatOn());

        // Selection 2 maps to index 1 of playerWeapons and playerWeaponHolsters, the entries that
        // are the bat and its holster.
        weapon.SelectedWeapon(2);
        Assert.Same(weapon.playerWeapons[1], weapon.BatWeapon);
        Assert.Same(weapon.playerWeaponHolsters[1], weapon.BatWeaponHolster);
        weapon.ShowShield();
        weapon.ShowWeapon();
        Assert.True(weapon.Shield.activeSelf);
        Assert.True(weapon.playerWeaponHolsters[1].GetComponent<MeshRenderer>().enabled);

        EngineHost.Run(1.2f);
        MyEnemyAI enemy = Spawned("Enemy");
        enemy.GetComponent<ActiveWeapon>().ChangeEnemyWeaponState();
        Assert.True(enemy.GetComponent<ActiveWeapon>().BatWeapon.activeSelf);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Sword"));
        Assert.False(enemy.forearm.GetComponent<CapsuleCollider>().enabled || enemy.forearm.GetComponent<WeaponHit>().enabled);
    }

    [Fact]
    public void GunHitsTheEnemyAheadOrDrawsItsFullRange()
    {
        MyGameManager gm = Game(1);
        MyEnemyAI enemy = EnemyAhead(gm);
        PlayerShooting gun = Gun(gm);
        var line = gun.ShootOrigin.GetComponent<LineRenderer>();
        // The enemy starts at 100, as the punch test shows, so one shot does 60 damage.
        gun.Shoot();
        Assert.Equal(40, enemy.CurrentHealth);
        Assert.True(line.enabled && gun.faceLight.enabled);
        Assert.True(Near(gun.ShootOrigin.transform.position, line.GetPosition(0)));
        // The shot stops 0.5 short of the enemy's z, since EnemyAhead placed the enemy 5 units
        // ahead along z.
        Assert.Equal(enemy.transform.position.z - 0.5f, line.GetPosition(1).z, 3);
        // The line and the face light last less than two frames.
        EngineHost.Step();
        EngineHost.Step();
        Assert.False(line.enabled || gun.faceLight.enabled);

        // Facing -z points the gun away from the enemy, so nothing is hit and the line runs its
        // full 100 units from the muzzle.
        gm.HERO[1].transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1));
        gun.Shoot();
        Assert.True(Near(gun.ShootOrigin.transform.position + new Vector3(0, 0, -100), line.GetPosition(1)));

        gun.FiringPanelPointerDown();
        Assert.True(gun.canFire);
        gun.FiringPanelPointerUp();
        Assert.False(gun.canFire);
    }

    [Fact]
    public void GunmanInRangeShootsTheHeroUnlessPausedDeadOrDriving()
    {
        MyGameManager gm = Game(2);
        EngineHost.Run(1.2f);
        MyEnemyAI gunman = Spawned("Gunman");
        // Away from the other enemies, which would come to fight when the gunman dies.
        gm.HERO[1].transform.position = new Vector3(60, 0, 20);
        // With the hero 6 units ahead on +z, the gunman must turn to face -z to aim.
        gunman.transform.position = gm.HERO[1].transform.position + new Vector3(0, 0, 6);
        var attack = gunman.GetComponentInRange();
        var health = gm.HERO[1].GetComponent<PlayerHealth>();
        var agent = gunman.GetComponent<NavMeshAgent>();
        var animator = gunman.GetComponent<Animator>();
        Collider hero = Body(gm.HERO[1]), range = Body(attack.gameObject);

        EngineHost.Enter(hero, range);
        Assert.True(animator.GetBool("Pistol"));
        Assert.Equal(0, animator.GetFloat("AxisY"));
        Assert.Equal(4, agent.stoppingDistance);
        Assert.True(agent.isStopped);
        // In these 3 seconds the gunman turns to the hero and takes 15 health from it, from 100
        // down to 85.
        EngineHost.Run(3);
        Assert.True(gunman.transform.forward.z < -0.99f);
        Assert.Equal(85, health.CurrentHealth);

        // Pausing sets timeScale to 0, so scaled time stands still and 3 seconds of running bring
        // no shot.
        gm.UIM.PauseBtn();
        Assert.True(gm.UIM.PauseFlag);
        Assert.Equal(0, Time.timeScale);
        EngineHost.Run(3);
        Assert.Equal(85, health.CurrentHealth);
        gm.UIM.ResumeBtn();
        Assert.False(gm.UIM.PauseFlag);
        Assert.Equal(1, Time.timeScale);
        EngineHost.Run(2.2f);
        float shot = health.CurrentHealth;
        Assert.True(shot < 85);
        // PauseFlag set on its own, with timeScale left at 1, must still stop the shooting, and so
        // must CarActivated; health stays at shot through both.
        gm.UIM.PauseFlag = true;
        EngineHost.Run(3);
        gm.UIM.PauseFlag = false;
        gm.CarActivated = true;
        EngineHost.Run(3);
        gm.CarActivated = false;
        Assert.Equal(shot, health.CurrentHealth);

        EngineHost.Exit(hero, range);
        Assert.False(animator.GetBool("Pistol"));
        Assert.Equal(1, animator.GetFloat("AxisY"));
        Assert.Equal(0, agent.stoppingDistance);
        // After Stop the agent stays halted 1.4 seconds and is restarted before 1.6 seconds have
        // passed.
        agent.Stop();
        EngineHost.Run(1.4f);
        Assert.True(agent.isStopped);
        EngineHost.Run(0.2f);
        Assert.False(agent.isStopped);

        // After the 100 damage, 4 seconds bring no new shot even with the hero inside the range.
        EngineHost.Enter(hero, range);
        gunman.EnemyDamage(100);
        EngineHost.Run(4);
        Assert.Equal(shot, health.CurrentHealth);
    }

    [Fact]
    public void EnemiesChaseAndAttackTheHeroOrWalkToTheClick()
    {
        MyGameManager gm = Game(1);
        EngineHost.Run(1.2f);
        MyEnemyAI[] enemies = UnityEngine.Object.FindObjectsOfType<MyEnemyAI>();
        Collider vision = Child(enemies[0].gameObject, "Vision");
        // Entering Vision sets the hero as FollowObject and disables the trigger, so the sighting
        // fires only once.
        EngineHost.Enter(Body(gm.HERO[1]), vision);
        Assert.Same(gm.HERO[1], enemies[0].GetComponent<NavAgentMove>().FollowObject);
        Assert.False(vision.enabled);
        EngineHost.Run(3);
        Assert.True(Vector3.Distance(gm.HERO[1].transform.position, enemies[0].transform.position) <= 1.5f);
        Assert.True(enemies[0].GetComponent<Animator>().GetBool("Attack"));
        Assert.True(gm.HERO[1].GetComponent<PlayerHealth>().CurrentHealth < 100);

        var walker = enemies[1].GetComponent<NavAgentMove>();
        // With police off, the click's x and y come out as the destination's x and z: (-20, -20,
        // 0) becomes (-20, 0, -20).
        walker.police = false;
        EngineHost.Click(new Vector3(-20, -20, 0));
        EngineHost.Step();
        Assert.True(Near(new Vector3(-20, 0, -20), enemies[1].GetComponent<NavMeshAgent>().destination));

        // With police on, following an object named Gangster at the walker's own spot makes it a
        // prisoner within 0.2 seconds: it is retagged and follows the hero instead.
        walker.police = true;
        var gangster = new GameObject("Gangster");
        gangster.transform.position = enemies[1].transform.position;
        walker.FollowObject = gangster;
        EngineHost.Run(0.2f);
        Assert.Same(gm.HERO[1], walker.FollowObject);
        Assert.Equal("Prisoner", walker.tag);
    }

    [Fact]
    public void HeroHealthHasACooldownAndFailsTheLevelAtZero()
    {
        MyGameManager gm = Game(1);
        var health = gm.HERO[1].GetComponent<PlayerHealth>();
        Assert.Same(gm.UIM, GameObject.Find("UIManager").GetComponent<UIManager>());
        // The first hit of 30 takes health from 100 to 70, and an immediate second hit is ignored.
        health.TakeDamage(30);
        Assert.Equal(70, health.CurrentHealth);
        Assert.Equal(70, health.PlayerSlider.value);
        Assert.True(health.ScreenBlood.activeSelf);
        health.TakeDamage(30);
        Assert.Equal(70, health.CurrentHealth);
        // At 0.3 seconds the blood overlay is off but damage is still blocked; by 0.3 + 0.6 = 0.9
        // seconds it lands again, 70 - 30 = 40.
        EngineHost.Run(0.3f);
        Assert.False(health.ScreenBlood.activeSelf);
        health.TakeDamage(30);
        Assert.Equal(70, health.CurrentHealth);
        EngineHost.Run(0.6f);
        health.TakeDamage(30);
        Assert.Equal(40, health.CurrentHealth);

        // After another 0.9 seconds the cooldown has passed, so 40 damage takes 40 to 0 and kills
        // the hero.
        EngineHost.Run(0.9f);
        health.TakeDamage(40);
        Assert.True(health.Herodie);
        Assert.True(gm.HERO[1].GetComponent<Animator>().GetBool("PersonDead"));
        Assert.False(gm.UIM.PlayCanvas.activeSelf);
        // Within one second the level-fail panel has tweened to its target position.
        EngineHost.Run(1);
        Assert.True(Near(gm.UIM.LevelFailPanel.GetComponent<TweenPosition>().to, gm.UIM.LevelFailPanel.transform.position));
    }

    [Fact]
    public void ShootingACivilianFailsTheLevel()
    {
        MyGameManager gm = Game(1);
        MyEnemyAI civilian = EnemyAhead(gm);
        // Only the tag differs from the gun test, so the Civilian tag alone turns the hit into a
        // level failure.
        civilian.tag = "Civilian";
        Gun(gm).Shoot();
        Assert.True(gm.UIM.LevelFailPanel.GetComponent<TweenPosition>().enabled);
        Assert.False(gm.UIM.PlayCanvas.activeSelf);
        Assert.False(gm.RewardedVideoObject.activeSelf);
    }
}

/// <summary>
/// FindChild searches direct children only, so Range must sit right under the enemy; without it the
/// call throws NullReferenceException.
/// </summary>
static class EnemyParts
{
    public static EnemyShootingAttack GetComponentInRange(this MyEnemyAI enemy)
        => enemy.transform.FindChild("Range").GetComponent<EnemyShootingAttack>();
}
