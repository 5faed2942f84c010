/*
 * Runs scene 0 of the game and checks its rules on knife levels, the shop, saved data, boosts,
 * waves, hits, the magazine, the gift timer and ads, and the remove-ads purchase. World.Load(0)
 * starts each test from a fresh scene. The other tests suggest it starts without saved
 * PlayerPrefs, since coins begin at zero and purchase flags are gone after it. Reload keeps
 * PlayerPrefs, which lets a test check what survives a restart. The tests that change statics
 * (Application.identifier, Application.platform, EndGameAdMobManager.removed, Timer.timer, the
 * store controller) put them back in finally blocks so that later tests start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The rules the jobs rest on, through the start's scene 0 or the few objects a rule needs.
public class RuleTests
{
    // Loads scene 0 again, keeping PlayerPrefs (as a restart of the game does).
    static void Reload()
    {
        SceneManager.LoadScene(0);
        // LoadScene only takes effect on the next frame, so this wait lets the new scene finish
        // starting before the caller reads from it.
        Commands.Wait(1);
    }

    // The store controller is static and keeps its first listener and receipts: dropping it lets the
    // next scene start a store of its own.
    static void ResetStore()
    {
        // The names must match PurchaseManager's private static fields exactly. Otherwise GetField
        // returns null and the SetValue call throws.
        foreach (var f in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(PurchaseManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Shop slot states are read from the sprite name, such as "slot_selected", "slot_available" or
    /// "slot_locked".
    /// </summary>
    static string Sprite(string path) => World.Get<Image>(path).sprite.name;

    [Fact]
    public void LevelModifiersAddAndMultiplyInStepsOfLevelMultiplicity()
    {
        World.Load(0);
        var k = KnifeManager.activeManager.knives[0];
        k.Level = 4;
        // From knife 0's base of 50, level 4 adds 30 and level 6 adds 50. That is 10 per level
        // above 1.
        Assert.Equal(50 + 30, k.Damage);
        // Speed is multiplied by 1.1 once by level 4 and twice by level 6, while damage grows at
        // every level.
        Assert.Equal(12 * 1.1f, k.Speed, 3);
        Assert.Equal(2, k.Penetration);
        k.Level = 6;
        Assert.Equal(50 + 50, k.Damage);
        Assert.Equal(12 * 1.1f * 1.1f, k.Speed, 3);
        // Penetration steps from 2 to 3 somewhere between levels 4 and 6. Going back to level 1
        // restores every base value.
        Assert.Equal(3, k.Penetration);
        k.Level = 1;
        Assert.Equal(50, k.Damage);
        Assert.Equal(12, k.Speed, 3);
        Assert.Equal(2, k.Penetration);
    }

    [Fact]
    public void UpgradeChargesItsCostAndStopsAtMaxLevel()
    {
        World.Load(0);
        var km = KnifeManager.activeManager;
        var k = km.knives[0];
        // With no coins the upgrade button is not in the scene at all.
        Assert.Null(Commands.Find("Canvas/Menu/Stats/UpgradePrice/UpgradeButton"));
        CoinManager.Transact(200);
        // Select refreshes the stats panel, so the button appears now that 200 coins are held.
        km.selector.Select(0);
        World.Run("click Canvas/Menu/Stats/UpgradePrice/UpgradeButton");
        Assert.Equal(2, k.Level);
        // The upgrade from level 1 to 2 costs 50 (200 - 150), and the next price shown is 75.
        Assert.Equal(150, CoinManager.coins);
        Assert.Equal("75", World.Get<Text>("Canvas/Menu/Stats/UpgradePrice/Price").text);
        Assert.Equal("2", World.Get<Text>("Canvas/Menu/Stats/Level").text);
        k.maxLevel = 2;
        km.selector.Select(0);
        // At maxLevel the whole price block is removed. Neither the id overload nor the
        // no-argument overload of LevelUp then changes the level or the coins.
        Assert.Null(Commands.Find("Canvas/Menu/Stats/UpgradePrice"));
        km.LevelUp(0);
        Assert.Equal(2, k.Level);
        km.LevelUp();
        Assert.Equal(2, k.Level);
        Assert.Equal(150, CoinManager.coins);
    }

    [Fact]
    public void ShopBuysAffordableKnivesAndSelectsAvailableOnes()
    {
        World.Load(0);
        var km = KnifeManager.activeManager;
        World.Run("click Canvas/Menu/Shop/1");
        // With zero coins, clicking a locked slot opens no dialog.
        Assert.Null(Commands.Find("Canvas/Dialogs"));
        CoinManager.Transact(100);
        World.Run("click Canvas/Menu/Shop/1");
        Assert.Equal("50", World.Get<Text>("Canvas/Dialogs/Buy/Cost").text);
        string log = World.Log(() => World.Run("click Canvas/Dialogs/Buy/BuyButton"));
        Assert.Contains("Analytics event buy_any_weapon", log);
        Assert.Contains("Analytics event buy_weapon {id: 1}", log);
        Assert.Null(Commands.Find("Canvas/Dialogs"));
        // The purchase costs the 50 shown in the dialog, closes it, and selects the knife by
        // writing its id to the "Knife" PlayerPrefs key.
        Assert.Equal(50, CoinManager.coins);
        Assert.True(km.knives[1].Available);
        Assert.Equal(1, PlayerPrefs.GetInt("Knife"));
        Assert.Equal("Cleaver", World.Get<Text>("Canvas/Menu/Stats/Name").text);
        Assert.Equal("slot_selected", Sprite("Canvas/Menu/Shop/1"));
        Assert.Equal("slot_available", Sprite("Canvas/Menu/Shop/0"));
        Assert.Equal("slot_locked", Sprite("Canvas/Menu/Shop/2"));
        // Clicking a slot that is already available only selects it. The coins stay at 50.
        World.Run("click Canvas/Menu/Shop/0");
        Assert.Equal(0, PlayerPrefs.GetInt("Knife"));
        Assert.Equal("slot_selected", Sprite("Canvas/Menu/Shop/0"));
        Assert.Equal(50, CoinManager.coins);
    }

    [Fact]
    public void KnifeDataIsSavedAndRestoredOnTheNextLoad()
    {
        World.Load(0);
        var km = KnifeManager.activeManager;
        CoinManager.Transact(50);
        km.Buy(1);
        km.LevelUp(1);
        km.LevelUp(1);
        var saved = KnifeDataList.Load("KnifeData").GetDataByID(1);
        Assert.True(saved.available);
        // The knife is bought and then raised twice, from level 1 to 3, and both changes are saved
        // at once.
        Assert.Equal(3, saved.level);
        // A saved knife that the game no longer has is skipped.
        var list = KnifeDataList.Load("KnifeData");
        // Prepending an unknown id also shifts knife 1 to a new position in the list. Restoring
        // must therefore skip id 7 and match entries by id, not by index.
        list.data = list.data.Prepend(new KnifeData { id = 7, level = 4, available = true }).ToArray();
        KnifeDataList.Save(list, "KnifeData");
        Reload();
        km = KnifeManager.activeManager;
        Assert.True(km.knives[1].Available);
        Assert.Equal(3, km.knives[1].Level);
        // Level 3 gives 100 + 20, so knife 1 has a base of 100 and gains 10 per level, like knife
        // 0.
        Assert.Equal(100 + 20, km.knives[1].Damage);
        Assert.False(km.knives[2].Available);
        Assert.Equal(1, km.GetSelectedKnifeID());
    }

    [Fact]
    public void RandomBoostIsPickedByChanceRanges()
    {
        World.Load(0);
        var dm = DropManager.current;
        // With the default range, 200 draws are expected to include Bomb and Breath but never
        // CoinGift.
        var all = Enumerable.Range(0, 200).Select(_ => dm.GetRandomBoost().name).ToList();
        Assert.Contains("Bomb", all);
        Assert.Contains("Breath", all);
        Assert.DoesNotContain("CoinGift", all);
        // A range of 0 to 10 falls wholly inside Bomb's chance range. Widening it to 40 reaches
        // CoinGift's.
        Assert.All(Enumerable.Range(0, 50), _ => Assert.Equal("Bomb", dm.GetRandomBoost(0, 10).name));
        var wide = Enumerable.Range(0, 200).Select(_ => dm.GetRandomBoost(0, 40).name).ToList();
        Assert.Contains("CoinGift", wide);
    }

    [Fact]
    public void BoostCountsStackAndModesFollowUse()
    {
        World.Load(0);
        var breath = DropManager.current.GetBoostByName("Breath");
        var coins = DropManager.current.GetBoostByName("CoinGift");
        Assert.Equal(BoostMode.Unavailable, breath.BoostMode);
        breath.Open(Vector3.zero);
        breath.Open(Vector3.zero);
        // Each Open adds one to the count, and any count above zero makes the boost Available.
        Assert.Equal(2, breath.count);
        Assert.Equal(BoostMode.Available, breath.BoostMode);
        breath.Activate();
        // Breath's use lasts about 3 s. At 2.9 s it is still Used with at most 0.2 s of
        // UsingDuration left.
        Commands.Wait(2.9f);
        Assert.Equal(BoostMode.Used, breath.BoostMode);
        Assert.InRange(breath.UsingDuration, 0, 0.2f);
        Commands.Wait(0.2f);
        Assert.Equal(BoostMode.Available, breath.BoostMode);
        // When a use ends, one is taken from the count. The mode goes back to Available while any
        // remain, and to Unavailable at zero.
        Assert.Equal(1, breath.count);
        breath.Activate();
        Commands.Wait(3.1f);
        Assert.Equal(BoostMode.Unavailable, breath.BoostMode);
        Assert.Equal(0, breath.count);
        coins.Open(Vector3.zero);
        coins.Activate();
        // CoinGift has no duration, so Activate spends it at once.
        Assert.Equal(BoostMode.Unavailable, coins.BoostMode);
        Assert.Equal(0, coins.count);
    }

    [Fact]
    public void LevelGrowsAtItsObjectiveAndTheWaveEndsWithABoss()
    {
        World.Load(0);
        // Clicking the swipe area starts a game. The short wait lets the first wave begin.
        World.Run("click SwipeArea", "wait 0.1");
        var gs = World.Get<GameScript>("Hand");
        var level = gs.level;
        var wave = gs.waves[0];
        Assert.Equal(5, wave.waveAmount);
        for (int i = 0; i < 4; i++) level.IncreaseProgress();
        Assert.Equal(1, level.level);
        level.IncreaseProgress();
        // The fifth progress step reaches the objective of 5. The level rises, and the objective
        // grows by 2, from 5 to 7.
        Assert.Equal(2, level.level);
        Assert.Equal(7, level.objective);
        // The wave's amount follows the new objective, and the top of its random spawn count
        // follows the level number.
        Assert.Equal(7, wave.waveAmount);
        Assert.Equal("Wave 2", World.Get<Text>("Canvas/HUD/WaveLabel").text);
        Assert.Equal(2, wave.randomSpawnCount.y);
        for (int i = 0; i < 7; i++) level.IncreaseProgress();
        Assert.Equal(3, level.level);
        Assert.Equal(9, level.objective);
        Assert.Equal(3, wave.randomSpawnCount.y);
        wave.waveAmount = 1;
        // With one zombie left, 4.1 s is enough for it to spawn, which brings waveAmount to 0, and
        // for the boss to follow.
        Commands.Wait(4.1f);
        Assert.Equal(0, wave.waveAmount);
        var boss = Assert.Single(Zombie.aliveZombies);
        // At level 3 the boss has 200 + 100 × 3 = 500 health.
        Assert.Equal(200 + 100 * 3, boss.GetComponent<HitTarget>().health);
        Assert.Equal(5, boss.attackDamage);
    }

    [Fact]
    public void HitTargetRaisesDamageUntilDeathWithTruncatedMultipliers()
    {
        World.Load(0);
        var go = new GameObject("Target");
        var box = go.AddComponent<BoxCollider2D>();
        var t = go.AddComponent<HitTarget>();
        t.health = 100;
        var body = go.AddComponent<HitTargetPart>();
        body.main = t;
        body.multiplier = 1.5f;
        var weak = new GameObject("Weak").AddComponent<HitTargetPart>();
        var weakBox = weak.gameObject.AddComponent<BoxCollider2D>();
        weak.main = t;
        weak.multiplier = 0.5f;
        // One step lets the new components start before they are hit or subscribed to.
        Commands.Wait(Commands.Step);
        var events = new List<string>();
        t.OnDamage += (h, p, d) => events.Add(p.name + " damage " + d);
        t.OnDeath += (h, p, d) => events.Add(p.name + " death " + d);
        t.OnPhysicsDisabled += () => events.Add("physics off");
        body.Hit(50);
        // A hit of 50 on the body part with multiplier 1.5 deals 75. A hit of 3 on the weak part
        // with multiplier 0.5 gives 1.5, which is truncated to 1, leaving 24 health.
        weak.Hit(3);
        Assert.True(t.IsAlive);
        body.Hit(50);
        // The killing hit raises OnDeath instead of OnDamage, and then OnPhysicsDisabled. The
        // health is allowed to go below zero.
        Assert.Equal(new[] { "Target damage 75", "Weak damage 1", "Target death 75", "physics off" }, events);
        Assert.Equal(100 - 75 - 1 - 75, t.health);
        Assert.False(t.IsAlive);
        Assert.False(box.enabled);
        // Death disables the colliders of both the target and its separate part.
        Assert.False(weakBox.enabled);
    }

    [Fact]
    public void KnifePiercesAtHalfDamageAndSticksWhenPenetrationIsSpent()
    {
        World.Load(0);
        World.Run("click SwipeArea");
        var gs = World.Get<GameScript>("Hand");
        var a = Object.Instantiate(gs.waves[0].objects[0]);
        // Two targets stand in the knife's upward path. Target a sits below b, so a is hit first.
        a.transform.position = new Vector3(0, -1);
        var b = Object.Instantiate(gs.waves[0].objects[0]);
        b.transform.position = new Vector3(0, 1.5f);
        Commands.Wait(Commands.Step);
        gs.Slide(Vector3.up);
        var knife = Object.FindObjectsOfType<Knife>().Single();
        Commands.Wait(1);
        Assert.Equal(100 - 50, a.GetComponent<HitTarget>().health);
        // Knife 0 at level 1 deals 50 to a, then pierces at half damage and deals 25 to b.
        Assert.Equal(100 - 25, b.GetComponent<HitTarget>().health);
        Assert.Equal(KnifeMode.Stuck, knife.Mode);
        Assert.Equal(0, knife.Penetration);
        // Each target hit uses one point of penetration, and 2 become 0. The damage is halved
        // once, after the first target, and stays at 25.
        Assert.Equal(25, knife.Damage);
        Assert.Same(b.transform, knife.transform.parent);
        Assert.True(knife.GetComponent<Rigidbody2D>().isKinematic);
        // A stuck knife becomes a kinematic child of the target it hit, and its perspective
        // scaling stops.
        Assert.False(knife.GetComponent<PerspectiveScaler>().enabled);
    }

    [Fact]
    public void MagazineRechargesOneKnifePerBulletTime()
    {
        World.Load(0);
        var m = World.Get<GameScript>("Hand").magazine;
        m.Fill(KnifeManager.activeManager.knives[2]);
        m.Take();
        m.Take();
        Assert.Equal(MagazineMode.Ready, m.Mode);
        m.Take();
        // Knife 2's magazine empties on the third Take, which switches it to Recharging.
        Assert.Equal(MagazineMode.Recharging, m.Mode);
        Commands.Wait(4.9f);
        Assert.Equal(MagazineMode.Recharging, m.Mode);
        // The recharge ends between 4.9 s and 5.1 s.
        Commands.Wait(0.2f);
        Assert.Equal(MagazineMode.Ready, m.Mode);
        m.Take();
        Commands.Wait(1.7f);
        m.Take();
        m.Take();
        Assert.Equal(MagazineMode.Ready, m.Mode);
        m.Take();
        Assert.Equal(MagazineMode.Recharging, m.Mode);
    }

    [Fact]
    public void GiftIsReadyOnlyWithALoadedVideoUnlessAdsAreOff()
    {
        World.Load(0);
        var gift = World.Get<Gift>("Canvas/Menu/Gift");
        var rest = World.Get<Text>("Canvas/Menu/Gift/Rest");
        var ads = EndGameAdMobManager.activeManager;
        var video = ads.rewardBasedVideo;
        try
        {
            // The gift turns Ready only once the reward video has loaded, which can take several
            // frames.
            Assert.True(World.Until(() => rest.text == "Ready!"));
            video.Destroy();
            // With the video destroyed, the gift shows "Wait..." in its inactive color, and
            // clicking it opens no dialog.
            gift.CheckReadyState();
            Assert.Equal("Wait...", rest.text);
            Assert.Equal(gift.unactiveColor, gift.giftImage.color);
            World.Run("click Canvas/Menu/Gift");
            Assert.Null(Commands.Find("Canvas/Dialogs"));
            gift.rewardAdsUsing = false;
            gift.CheckReadyState();
            // When reward ads are off, the gift is Ready whatever the video's state.
            Assert.Equal("Ready!", rest.text);
            gift.rewardAdsUsing = true;
            gift.CheckReadyState();
            Assert.Equal("Wait...", rest.text);
            // A load failure schedules another load. By 5.2 s the video is in and the gift is
            // Ready again.
            ads.HandleRewardBasedVideoFailedToLoad(video, new AdFailedToLoadEventArgs { Message = "offline" });
            Commands.Wait(5.2f);
            Assert.True(video.IsLoaded());
            Assert.Equal("Ready!", rest.text);
        }
        finally
        {
            gift.rewardAdsUsing = true;
            // Puts the flag back and reloads the video if this test left it unloaded.
            if (!video.IsLoaded()) video.LoadAd(new AdRequest.Builder().Build(), "");
        }
    }

    [Fact]
    public void TimerKeepsItsFinishTimeAcrossSceneLoads()
    {
        World.Load(0);
        var timer = World.Get<TimeRemaining>("Canvas/Menu/Gift");
        Assert.Equal(TimeRemaining.RemainingState.Idle, timer.state);
        Assert.False(PlayerPrefs.HasKey("Gift"));
        timer.StartTimer();
        string finish = PlayerPrefs.GetString("Gift");
        // StartTimer stores the finish time, about 60 s ahead, as a DateTime string under "Gift".
        // It is parsed back with the same culture that wrote it.
        Assert.InRange(Convert.ToDateTime(finish), DateTime.Now.AddSeconds(58), DateTime.Now.AddSeconds(61));
        Reload();
        timer = World.Get<TimeRemaining>("Canvas/Menu/Gift");
        Assert.Equal(TimeRemaining.RemainingState.Remaining, timer.state);
        // After a restart the saved finish time is reused, not rewritten, and the countdown
        // resumes from it.
        Assert.Equal(finish, PlayerPrefs.GetString("Gift"));
        Assert.Matches("^00:00:5[0-9]$", World.Get<Text>("Canvas/Menu/Gift/Rest").text);
        // A finish time in the past makes the next start go straight to Idle and then show Ready!.
        PlayerPrefs.SetString("Gift", DateTime.Now.AddSeconds(-5).ToString());
        Reload();
        Assert.Equal(TimeRemaining.RemainingState.Idle, World.Get<TimeRemaining>("Canvas/Menu/Gift").state);
        Assert.True(World.Until(() => World.Get<Text>("Canvas/Menu/Gift/Rest").text == "Ready!"));
    }

    [Fact]
    public void CountdownEndsWithinAFrameOfItsTime()
    {
        World.Load(0);
        var timer = World.Get<TimeRemaining>("Canvas/Menu/Gift");
        timer.StartTimer();
        float start = Time.time;
        Assert.True(World.Until(() => timer.state == TimeRemaining.RemainingState.Idle, 62));
        // The countdown must end within one step on either side of 60 s. The wait is capped at 62
        // s.
        Assert.InRange(Time.time - start, 60 - Commands.Step, 60 + Commands.Step);
    }

    [Fact]
    public void FirstStartShowsTheGiftWaitingUntilItsVideoIsIn()
    {
        // World.Start runs a fresh start with a script and returns what each "show" printed.
        string shown = World.Start("wait 1.5", "show Canvas/Menu/Gift/Rest", "wait 5", "show Canvas/Menu/Gift/Rest",
            "click Canvas/Menu/Gift", "click Canvas/Dialogs/Confirm/Yes", "wait 0.5", "show Canvas/Menu/Coins");
        // The pattern requires this order: "Wait..." first, then "Ready!", then 50 coins after the
        // gift is confirmed. [\s\S]* lets a match span line breaks.
        Assert.Matches("Rest .*\"Wait\\.\\.\\.\"[\\s\\S]*Rest .*\"Ready!\"[\\s\\S]*Coins .*\"50\"", shown);
    }

    [Fact]
    public void MenuRisesByTheBannerHeightInCanvasUnits()
    {
        World.Load(0, Commands.Step);
        // The menu's bottom offset moves up from -960 by 168 canvas units.
        Assert.Equal(-960 + 168, ((RectTransform)World.Find("Canvas/Menu").transform).offsetMin.y);
    }

    [Fact]
    public void InterstitialComesAtAGameOverOnly()
    {
        var game = World.Play();
        Commands.Wait(2);
        World.AdsDue();
        game.GameOver();
        // With ads due, a game over opens exactly one interstitial within 2 s.
        Assert.Single(Regex.Matches(World.Log(() => Commands.Wait(2)), "Interstitial ad is opened"));
        World.Run("click SwipeArea");
        World.AdsDue();
        // After a restart, ads that are due again but have no game over open no interstitial over
        // 120 s.
        Assert.DoesNotContain("Interstitial ad is opened", World.Log(() => Commands.Wait(120)));
    }

    [Fact]
    public void ZombieHitInItsSpawnFrameDiesIsCountedAndGoes()
    {
        var game = World.Play();
        var wave = game.waves[0];
        // A zero spawn radius puts the next zombie exactly at the wave's position.
        wave.spawnRadius = new Vector2(0, 0);
        game.Slide(Vector3.up);
        var knife = Object.FindObjectsOfType<Knife>().Single();
        Commands.Wait(0.1f);
        game.level.objective = 1;
        // The thrown knife waits where the next zombie spawns, with damage that kills it.
        knife.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        knife.transform.position = new Vector3(0, wave.transform.position.y);
        knife.Damage = 100;
        Assert.True(World.Until(() => Object.FindObjectsOfType<Zombie>().Length > 0, 5));
        var zombie = Object.FindObjectsOfType<Zombie>().Single();
        // The zombie is hit in the frame it spawns, so it never joins aliveZombies. The kill still
        // counts, and with an objective of 1 the wave label goes to Wave 2.
        Assert.Empty(Zombie.aliveZombies);
        Assert.Equal("Wave 2", World.Get<Text>("Canvas/HUD/WaveLabel").text);
        Commands.Wait(2.1f);
        // Unity's overloaded == reports a destroyed object as null, which a plain reference check
        // would not.
        Assert.True(zombie == null);
    }

    [Fact]
    public void TwoHitsInOneStepCountOneKillAndRollOneDrop()
    {
        var game = World.Play();
        game.level.objective = 2;
        var zombie = World.Zombie(0, 1);
        zombie.dropChance = 100;
        Commands.Wait(0.1f);
        var body = zombie.GetComponent<HitTarget>().FindPart("Body");
        body.Hit(100);
        // Both hits land in the same step. With an objective of 2, one counted kill leaves Wave 1
        // showing, and the drop chance of 100 yields exactly one boost.
        body.Hit(100);
        Assert.Equal("Wave 1", World.Get<Text>("Canvas/HUD/WaveLabel").text);
        Assert.Equal(1, DropManager.current.boosts.Sum(b => b.count));
    }

    [Theory]
    [InlineData(false, "com.zaldano.zombies", "Purchase failed!", false)]
    [InlineData(true, "com.zaldano.zombies", "Ads are removed!", true)]
    [InlineData(true, "com.other.game", "Purchase validation failed!", false)]
    public void RemoveAdsPurchaseFollowsPaymentAndReceipt(bool paid, string identifier, string message, bool removed)
    {
        ResetStore();
        World.Load(0);
        try
        {
            Application.identifier = identifier;
            if (paid) UnityPurchasing.MarkPaid("remove_ads");
            World.Run("click Canvas/Menu/RemoveAds");
            // An unpaid purchase fails. A paid one is accepted only when the receipt matches the
            // game's own identifier. The message, the static flag, the saved key and the button
            // all follow that result.
            Assert.Equal(message, World.Get<Text>("Canvas/Dialogs/Message/Text").text);
            Assert.Equal(removed, EndGameAdMobManager.removed);
            Assert.Equal(removed ? 1 : 0, PlayerPrefs.GetInt("removed_ads"));
            Assert.Equal(!removed, Commands.Find("Canvas/Menu/RemoveAds") != null);
        }
        finally
        {
            Application.identifier = "com.zaldano.zombies";
            EndGameAdMobManager.removed = false;
            // Restores the identifier and the flag, and drops the store so the next test starts
            // one of its own.
            ResetStore();
        }
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    public void RestoreRunsOnlyOnApplePlatforms(RuntimePlatform platform, bool restored)
    {
        World.Load(0);
        try
        {
            UnityPurchasing.MarkPaid("remove_ads");
            World.Run("click Canvas/Menu/RemoveAds");
            // The fresh load drops the saved removal, but the store still holds the paid receipt.
            World.Load(0);
            Assert.False(EndGameAdMobManager.removed);
            Application.platform = platform;
            World.Get<PurchaseManager>("Managers").RestorePurchases();
            // Restoring brings the removal back only on IPhonePlayer. On Android it changes
            // nothing.
            Assert.Equal(restored, EndGameAdMobManager.removed);
            Assert.Equal(restored ? 1 : 0, PlayerPrefs.GetInt("removed_ads"));
            Assert.Equal(!restored, Commands.Find("Canvas/Menu/RemoveAds") != null);
        }
        finally
        {
            Application.platform = RuntimePlatform.Android;
            EndGameAdMobManager.removed = false;
            ResetStore();
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GameOverAsksForTheInterstitialUnlessAdsAreRemoved(bool removed)
    {
        World.Load(0);
        var ads = EndGameAdMobManager.activeManager;
        // Timer.timer is static, so its value is saved here and put back in finally.
        float timer = Timer.timer;
        try
        {
            EndGameAdMobManager.removed = removed;
            World.Get<GameScript>("Hand").GameOver();
            // Raises the timer above 60 before the ad request runs.
            Timer.timer = 61;
            Commands.Wait(0.5f);
            World.Find("Canvas/GameOver");
            Assert.Equal(!removed, ads.show);
            // Asking for the interstitial sets show and brings the timer back to 60 or below. With
            // ads removed, neither happens.
            Assert.Equal(removed, Timer.timer > 60);
        }
        finally
        {
            EndGameAdMobManager.removed = false;
            ads.show = false;
            // Stops a pending Invoke of "GameOver" on the ads manager, so it cannot fire during a
            // later test.
            ads.CancelInvoke("GameOver");
            Timer.timer = timer;
        }
    }
}
