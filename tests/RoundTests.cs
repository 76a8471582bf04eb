/*
 * Plays whole rounds through the host's commands and the game's singletons. StartRound taps the
 * title and waits past READY; tests then move, jump and attack with commands, or set score, clock,
 * area flags and experience directly, and read the results from the show output, the console log,
 * the enemy and item lists and the save file. KillAll and a clock set just above zero are the
 * shared ways to clear the enemies and end a round.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelbeVik;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    private static List<DeEnemyController> Enemies => EnemyBuilder.Instance.Get<List<DeEnemyController>>("_enemyList");
    private static List<ItemBase> Items => ItemBuilder.Instance.Get<List<ItemBase>>("_objList");
    private static Transform Player => Character.Instance.transform;

    private static void KillAll()
    {
        // Works on a copy because the list can change as enemies die; the wait outlasts the 1.1 s
        // after which the attack test sees a dead enemy inactive.
        foreach (var e in Enemies.ToList()) e.GetComponent<DeDamageable>().ApplyDamage(new DamageMessage { amount = 99 });
        Host.Wait(1.6f);
    }

    [Fact]
    public void ClickLoadsTheGameBehindTheLoadingViewThenHomeShowsReadyAndTheTimer()
    {
        Run("click");
        // The click builds the game root while TITLE stays up behind the loading view.
        Assert.Contains("RootGameInst Awake....", Log.ToString());
        Assert.Contains("screen: TITLE, loading shown", Show());
        Run("wait 0.5");
        Assert.Contains("RootGamePresenter struct....", Log.ToString());
        // Half a second later HOME is up with READY shown and the timer hidden; 2.5 s on, READY is
        // gone and the timer reads 29 and a fraction.
        Assert.Matches("screen: HOME, loading hidden(.|\n)*time hidden.*ready shown", Show());
        Run("wait 2.5");
        Assert.Matches("time \"29\\.[0-9]+\".*ready hidden", Show());
    }

    [Fact]
    public void MoveFollowsTheStickAndAJumpLands()
    {
        StartRound();
        // Half a second at full stick moves 2.4 to 2.5 units along x, about 5 units a second.
        Run("move 1 0", "wait 0.5", "move 0 0");
        Assert.InRange(Player.position.x, 2.4f, 2.5f);
        // 0.3 s into the jump the character is above 1 and airborne; a second later it is on the
        // ground at exactly 0 and back in locomotion.
        Run("jump", "wait 0.3");
        Assert.True(Player.position.y > 1);
        Assert.IsType<AirborneState>(Character.Instance.StateMachine.CurrentState);
        Run("wait 1");
        Assert.Equal(0, Player.position.y);
        Assert.IsType<LocomotionState>(Character.Instance.StateMachine.CurrentState);
    }

    [Fact]
    public void AttackHitsAnEnemyInReachUntilItDiesAndGoesBackToThePool()
    {
        StartRound();
        var enemy = Enemies[0];
        // Enemy and player share x, with the enemy 2 units ahead in the direction the player now
        // faces.
        enemy.transform.position = new Vector3(-10, 0, 10);
        Player.position = new Vector3(-10, 0, 8);
        Player.forward = new Vector3(0, 0, 1);
        Run("attack", "wait 0.5");
        // Each attack takes 1 HP, so the enemy's 2 HP last two attacks; 1.1 s after death it is
        // inactive, scaled to zero, and has given 2 experience.
        Assert.Equal(1, enemy.GetComponent<DeDamageable>().currentHitPoints.Value);
        Run("attack", "wait 0.5");
        Assert.Equal(0, enemy.GetComponent<DeDamageable>().currentHitPoints.Value);
        Run("wait 1.1");
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, enemy.transform.localScale);
        Assert.Equal(2f, Character.Instance.Get<float>("_nowExp"));
    }

    [Fact]
    public void LevelsComeAtTheirExperienceStepsOneACallAndRaiseAttackReachAndEnemyLevel()
    {
        StartRound();
        Run("attack", "wait 0.5");
        // The hit box of the weapon in hand, whose x size grows with the level.
        var weapon = Host.Find<Character>().Get<MeleeWeapon>("nowMeleeWeapon").Get<BoxCollider>("m_hitCol");
        // One level per AddExp call: 9 stays at level 1, 21 more gives 2, and AddExp(0) gives 3
        // from experience already held.
        Character.Instance.AddExp(9);
        Assert.Equal(1, Character.Instance.Level.Value);
        Character.Instance.AddExp(21);
        Assert.Equal(2, Character.Instance.Level.Value);
        Assert.Matches("level \"2\"(.|\n)*item \"レベル2になりました、攻撃力↑\"", Show());
        Run("wait 1.1");
        Assert.Contains("item \"アイテム出現中", Show());
        Assert.Equal(2, Character.Instance.Get<DeDamageable>("Unit").AttackValue);
        Assert.Equal(21, EnemyBuilder.Instance.MaxEnemyCount);
        Character.Instance.AddExp(0);
        Assert.Equal(3, Character.Instance.Level.Value);
        // The hit box is 7.5 wide at level 3 and 10.5 at level 5; 1000 more experience still
        // leaves level 5.
        Assert.Equal(7.5f, weapon.size.x, 3);
        Character.Instance.AddExp(30);
        Character.Instance.AddExp(40);
        Assert.Equal(5, Character.Instance.Level.Value);
        Assert.Equal(3, Character.Instance.Get<DeDamageable>("Unit").AttackValue);
        Assert.Equal(10.5f, weapon.size.x, 3);
        Character.Instance.AddExp(1000);
        Assert.Equal(5, Character.Instance.Level.Value);
    }

    [Fact]
    public void UpdateLevelIgnoresEqualOrLowerAndScalesTheCapAndWaveTime()
    {
        StartRound();
        var builder = EnemyBuilder.Instance;
        // Level 1 gives a cap of 20 and level 3 a cap of 27 and a wave time of 1.5; level 2,
        // lower, changes nothing, and level 5 brings the wave time to 0.3.
        builder.UpdateLevel(1);
        Assert.Equal(20, builder.MaxEnemyCount);
        builder.UpdateLevel(3);
        Assert.Equal(27, builder.MaxEnemyCount);
        Assert.Equal(1.5f, builder.ShootWaveCDTime, 3);
        builder.UpdateLevel(2);
        Assert.Equal(27, builder.MaxEnemyCount);
        builder.UpdateLevel(5);
        Assert.Equal(0.3f, builder.ShootWaveCDTime, 3);
    }

    [Fact]
    public void EnemiesSpawnAtBornPointsWalkToTheBrainAndItsStatusFallsAndRecovers()
    {
        StartRound();
        var born = EnemyBuilder.Instance.BornPoints.Select(p => p.transform.position).ToList();
        var spawned = EnemyBuilder.Instance.SpawnObject().transform.position;
        Assert.Contains(born, p => System.Math.Abs(p.x - spawned.x) <= 1 && System.Math.Abs(p.z - spawned.z) <= 1);
        Assert.Contains("status \"良好\"", Show());
        // The status falls from 良好 to 普通 within 2 s and to 気が散る 4 s later, when the first four
        // enemies are within 1.6 of the brain; killing them all restores 良好.
        Run("wait 2");
        Assert.Contains("status \"普通\"", Show());
        Run("wait 4");
        Assert.Contains("status \"気が散る\"", Show());
        var brain = BrainCentre.Instance.transform.position;
        Assert.All(Enemies.Take(4), e => Assert.True((e.transform.position - brain).magnitude < 1.6f));
        KillAll();
        Assert.Contains("status \"良好\"", Show());
    }

    [Fact]
    public void WaveWaitsWhileTheCapIsReachedThenSpawnsAWholeWave()
    {
        Run("click", "wait 0.5");
        EnemyBuilder.Instance.MaxEnemyCount = 4;
        Run("wait 6");
        Assert.Equal(4, Enemies.Count);
        // 2 damage kills one enemy; 3 s later there are 7, the 3 left plus a whole wave of 4, so a
        // wave is not cut to fit the cap of 4.
        Enemies[0].GetComponent<DeDamageable>().ApplyDamage(new DamageMessage { amount = 2 });
        Run("wait 3");
        Assert.Equal(7, Enemies.Count);
    }

    [Fact]
    public void AreasStopTheirBuildersAndTheNoEnemyTipBlinksOnceNoneIsLeft()
    {
        StartRound();
        Run("move -1 0", "wait 1.2", "move 0 0");
        Assert.True(GameSystem.Instance.IsInEnemyArea.Value);
        Assert.False(EnemyBuilder.Instance.gameObject.activeSelf);
        KillAll();
        // The enemy tip's alpha is read just after the last kill and differs 0.3 s later, the
        // blink.
        var alpha = Host.Find<HomeView>().Get<TMPro.TextMeshProUGUI>("_txtEnemyTips").color.a;
        Assert.Contains("enemy \"敵なし\"", Show());
        Run("wait 0.3");
        Assert.NotEqual(alpha, Host.Find<HomeView>().Get<TMPro.TextMeshProUGUI>("_txtEnemyTips").color.a);
        // Walking 3.4 s right leaves the enemy area, restarting its builder, and enters the item
        // area, where no items are added for 6 s.
        Run("move 1 0", "wait 3.4", "move 0 0");
        Assert.True(EnemyBuilder.Instance.gameObject.activeSelf);
        Assert.True(GameSystem.Instance.IsInItemArea.Value);
        Assert.False(ItemBuilder.Instance.gameObject.activeSelf);
        var count = Items.Count;
        Run("wait 6");
        Assert.Equal(count, Items.Count);
    }

    [Fact]
    public void LeavingAnAreaDuringTheWaveDelayLeavesOneSpawnLoop()
    {
        StartRound();
        EnemyBuilder.Instance.MaxEnemyCount = 100;
        Run("wait 2");
        // Both area flags go on and off again within the delay between waves, with the cap at 100
        // so nothing else limits spawning.
        GameSystem.Instance.IsInItemArea.Value = true;
        Run("wait 0.5");
        GameSystem.Instance.IsInItemArea.Value = false;
        Run("wait 2");
        GameSystem.Instance.IsInEnemyArea.Value = true;
        Run("wait 0.5");
        GameSystem.Instance.IsInEnemyArea.Value = false;
        Run("wait 1");
        foreach (var item in Items.Skip(2).ToList()) ItemBuilder.Instance.ObjPools.Release(item);
        Run("wait 2.5");
        // 16 enemies, then 20 four seconds later, with the items refilled to 4 after all but two
        // were released: the count of one spawn loop, not two.
        Assert.Equal(16, Enemies.Count);
        Assert.Equal(4, Items.Count);
        Run("wait 4");
        Assert.Equal(20, Enemies.Count);
    }

    [Fact]
    public void CoinsPlayTheirSoundAndGiveScoreOrTimeWhileTheItemTipCycles()
    {
        StartRound();
        var sound = Host.Find<EasySounder>().Get<AudioSource>("_audioSource");
        // The fourth line of the show output is the item tip, which changes within 0.25 s.
        var tip = Show();
        Run("wait 0.25");
        Assert.NotEqual(tip.Split('\n')[3], Show().Split('\n')[3]);
        Items[0].itemType = 0;
        // Item and player are put on one spot so the pickup happens within 0.1 s: type 0 brings
        // the score to 30 and type 1 adds time instead, each with one sound.
        Items[0].transform.position = Player.position = new Vector3(10, 0, 10);
        Run("wait 0.1");
        Assert.Equal(30, GameSystem.Instance.Score.Value);
        Assert.Single(sound.played);
        Items[0].itemType = 1;
        Items[0].transform.position = Player.position = new Vector3(10, 0, -10);
        var time = GameSystem.Instance.CdTime;
        Run("wait 0.1");
        // The 5 s gained less the 0.1 s waited, to one decimal place.
        Assert.Equal(time + 5 - 0.1f, GameSystem.Instance.CdTime, 1);
        Assert.Equal(30, GameSystem.Instance.Score.Value);
        Assert.Equal(2, sound.played.Count);
    }

    [Fact]
    public void TimeOverShowsANewBestSavesItAndTheNextStartLoadsIt()
    {
        StartRound();
        Assert.DoesNotContain("GameOverView struct....", Log.ToString());
        GameSystem.Instance.AddScore(70);
        GameSystem.Instance.CdTime = 0.05f;
        Run("wait 0.1");
        Assert.Contains("game over: score \"70\", best \"70(New!)\"", Show());
        Assert.Contains("GameOverView start....", Log.ToString());
        Assert.False(EnemyBuilder.Instance.gameObject.activeSelf);
        Assert.False(ItemBuilder.Instance.gameObject.activeSelf);
        Assert.Empty(Enemies);
        // A fresh host start loads the best of 70 saved at this game over.
        Engine.Reset();
        Host.Start();
        Assert.Contains("BestScore 70", Log.ToString());
        Assert.Contains("best score: 70", Show());
    }

    [Fact]
    public void ATieWithTheBestScoreIsNotNewAndIsNotSaved()
    {
        // Written before the round so the file's bytes can be compared after it; a score equal to
        // the best is not marked New and leaves the file as it was.
        SaveCentre.Instance.WriteBestScore(40);
        var file = Path.Combine(Application.persistentDataPath, "QuickSave", "SaveData.json");
        var saved = File.ReadAllBytes(file);
        StartRound();
        GameSystem.Instance.AddScore(40);
        GameSystem.Instance.CdTime = 0.05f;
        Run("wait 0.1");
        Assert.Contains("game over: score \"40\", best \"40\"", Show());
        Assert.Equal(saved, File.ReadAllBytes(file));
    }

    [Fact]
    public void ResetPlaysAgainAndReturnGoesBackToTheTitle()
    {
        StartRound();
        GameSystem.Instance.AddScore(30);
        GameSystem.Instance.CdTime = 0.05f;
        // Reset restarts HOME with score 0 and READY; after a second time-out, return goes to
        // TITLE, and a click starts a round whose clock reads 29 again.
        Run("wait 0.1", "press reset", "wait 0.5");
        Assert.Matches("screen: HOME(.|\n)*score \"0\".*ready shown(.|\n)*game over: hidden", Show());
        Run("wait 2.5");
        GameSystem.Instance.CdTime = 0.05f;
        Run("wait 0.1", "press return", "wait 0.5");
        Assert.Contains("screen: TITLE", Show());
        Run("click", "wait 3");
        Assert.Matches("screen: HOME(.|\n)*time \"29", Show());
    }

    [Fact]
    public void DamageAfterDeathIsIgnored()
    {
        StartRound();
        var unit = Enemies[0].GetComponent<DeDamageable>();
        var messages = new List<DamageMessage>();
        // R3's Subscribe called statically; the using disposes the subscription when the test
        // ends.
        using var _ = R3.ObservableSubscribeExtensions.Subscribe(unit.OnDamage, messages.Add);
        unit.ApplyDamage(new DamageMessage { amount = 1 });
        // 2 HP less 1 is 1, a HIT; less 5 is −4, DEAD; the third message is dropped and HP stays
        // at −4.
        unit.ApplyDamage(new DamageMessage { amount = 5 });
        unit.ApplyDamage(new DamageMessage { amount = 5 });
        Assert.Equal(new[] { DamageMessage.DMTYPE.HIT, DamageMessage.DMTYPE.DEAD }, messages.Select(m => m.msgType));
        Assert.Equal(-4, unit.currentHitPoints.Value);
    }
}
