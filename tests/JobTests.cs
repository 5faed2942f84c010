/*
 * Drives the game end to end through the World and Commands helpers. Each fact loads a scene or
 * starts play, feeds typed commands such as drag, click, wait, key and scene, and then checks
 * on-screen text, components, static game state and captured console output. Time only moves
 * through those commands, World.Until and PlayerLoop.Frame, so every position, timer and animation
 * is checked against a known amount of elapsed play. Several facts wrap calls in World.Log and
 * search the captured text for messages from ads, analytics and purchases.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test per job of the game, through the start's scenes and typed commands.
public class JobTests
{
    /// <summary>
    /// Shorthand used by most checks: the displayed string of the Text at a slash-separated scene
    /// path.
    /// </summary>
    static string Text(string path) => World.Get<Text>(path).text;

    /// <summary>
    /// All live knives in the scene; how many there are tells whether a drag launched a throw.
    /// </summary>
    static Knife[] Knives() => Object.FindObjectsOfType<Knife>();

    /// <summary>
    /// Zombie health is held on its HitTarget component, not on the Zombie itself.
    /// </summary>
    static int Health(Zombie z) => z.GetComponent<HitTarget>().health;

    /// <summary>
    /// Covers the loop from menu to play and back. A tap on the swipe area starts wave 1. After
    /// GameOver, a second tap returns to the menu with the field gone and the static game-over flag
    /// cleared. The old GameScript compares equal to null, as a destroyed Unity object does.
    /// </summary>
    [Fact]
    public void StartAndRestart()
    {
        World.Load(0);
        World.Find("Canvas/Menu");
        World.Run("click SwipeArea", "wait 0.5");
        Assert.Null(Commands.Find("Canvas/Menu"));
        World.Find("Field");
        Assert.Equal("Wave 1", Text("Canvas/HUD/WaveLabel"));
        var game = World.Get<GameScript>("Hand");
        game.GameOver();
        World.Run("click SwipeArea", "wait 0.5");
        Assert.True(game == null);
        World.Find("Canvas/Menu");
        Assert.Null(Commands.Find("Canvas/GameOver"));
        Assert.Null(Commands.Find("Field"));
        Assert.False(GameScript.isGameOver);
    }

    /// <summary>
    /// A drag turns the hand 70 degrees from vertical, the aim guide follows it and bounces off the
    /// right wall, and the knife leaves along the hand's up at speed 12. For a straight-up throw,
    /// 0.1 s moves it 12 × 0.1 = 1.2 units. Throwing again and again empties the magazine, and the
    /// ten-try cap stops a magazine that never empties from looping forever. Recharging is still on
    /// about 3.5 s after the last throw and done by about 5.7 s. A knife below y = -2 appears only
    /// after a drag made once the magazine is ready.
    /// </summary>
    [Fact]
    public void AimAndThrow()
    {
        var game = World.Play();
        World.Run("drag 540 190 1000 300");
        Assert.Equal(70, Vector3.Angle(game.transform.up, Vector3.up), 0);
        var aim = World.Get<Slider>("SwipeArea").lineRenderer.transform;
        World.Near(game.transform.up, aim.GetChild(0).up);
        Assert.True(aim.GetChild(1).gameObject.activeSelf && aim.GetChild(1).up.x < 0, "the aim guide bounces off the right wall");
        var knife = Knives().Single();
        var v = knife.GetComponent<Rigidbody2D>().velocity;
        World.Near(knife.transform.up * 12, v);
        var from = knife.transform.position;
        World.Run("wait 0.1");
        World.Near(from + (Vector3)v * 0.1f, knife.transform.position);

        for (int i = 0; i < 10 && game.magazine.Mode == MagazineMode.Ready; i++) World.Run("drag 540 190 540 600");
        Assert.Equal(MagazineMode.Recharging, game.magazine.Mode);
        World.Run("wait 0.5", "drag 300 190 300 600");
        Assert.DoesNotContain(Knives(), k => k.transform.position.y < -2);
        World.Run("wait 3");
        Assert.Equal(MagazineMode.Recharging, game.magazine.Mode);
        World.Run("wait 2.2");
        Assert.Equal(MagazineMode.Ready, game.magazine.Mode);
        World.Run("drag 540 190 540 600");
        Assert.Contains(Knives(), k => k.transform.position.y < -2);
    }

    /// <summary>
    /// A steep throw to the right hits the right wall. Side-hit particles play at x &gt; 1.5, the
    /// knife's up and velocity turn left, the HUD moves off x 540, and the knife is destroyed at
    /// the top. The next knife kills the first zombie with 100 damage, goes on and deals 25 to the
    /// second, which drops from 100 to 75 health. It sticks there as a kinematic child, and the two
    /// hits make Combo x2.
    /// </summary>
    [Fact]
    public void KnifeHits()
    {
        var game = World.Play();
        var hud = World.Find("Canvas/HUD").transform;
        World.Run("drag 540 190 700 600");
        var knife = Knives().Single();
        Assert.True(World.Until(() => game.sideHit.gameObject.activeSelf, 1));
        PlayerLoop.Frame(Commands.Step);
        Assert.True(game.sideHit.isPlaying);
        Assert.True(game.sideHit.transform.position.x > 1.5f);
        Assert.True(knife.transform.up.x < 0 && knife.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.NotEqual(540, hud.position.x);
        Assert.True(World.Until(() => knife == null, 1), "destroyed at the top");

        var head = World.Zombie(0, 0);
        head.GetComponent<BoxCollider2D>().enabled = false;
        var body = World.Zombie(0, 2.5f);
        World.Run("wait 0.1", "drag 540 190 540 600");
        knife = Knives().Single();
        Assert.True(World.Until(() => knife.Mode == KnifeMode.Stuck, 2));
        Assert.Equal(0, Health(head));
        Assert.Equal(75, Health(body));
        Assert.Same(body.transform, knife.transform.parent);
        Assert.True(knife.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("Combo x2", Text("Canvas/HUD/ComboHint"));
        Assert.Equal(new[] { "-100", "-25" }, Object.FindObjectsOfType<DamageViewEffect>().Select(d => d.text.text));

        // A fruit with no hit part takes a penetration and no damage number.
        var crate = new GameObject("Crate");
        crate.AddComponent<BoxCollider2D>().isTrigger = true;
        crate.tag = "fruit";
        World.Run("wait 1", "drag 540 190 540 600", "wait 0.1");
        // Selects the new knife; the one from the previous throw is stuck in a zombie.
        knife = Knives().Single(k => k.Mode != KnifeMode.Stuck);
        // Output is captured while the knife climbs past y = 1 through the crate, so any exception
        // thrown by the hit shows up in the log.
        string log = World.Log(() => World.Until(() => knife.transform.position.y > 1, 1));
        Assert.DoesNotContain("Exception", log);
        // One penetration takes the damage from 100 down to 25, the same drop seen on the zombie
        // hit above.
        Assert.Equal(1, knife.Penetration);
        Assert.Equal(25, knife.Damage);
        Assert.Empty(Object.FindObjectsOfType<DamageViewEffect>());
    }

    /// <summary>
    /// Wave 1 is played through by killing each zombie as it appears, with 1000 damage to its Body
    /// part. The first four have 100 health and the fifth has 300. The label changes only after the
    /// fifth death, when wave 2 starts with an objective and a wave size of 7 and goes on spawning.
    /// Only the first zombie is checked for growth: it starts below scale 0.8 and gets larger over
    /// the next second.
    /// </summary>
    [Fact]
    public void Waves()
    {
        World.Play();
        var wave = World.Get<ZombieWave>("Field/Wave");
        var level = World.Get<Level>("Field");
        var health = new int[5];
        for (int i = 0; i < 5; i++)
        {
            Assert.True(World.Until(() => Zombie.aliveZombies.Count > 0));
            var z = Zombie.aliveZombies[0];
            health[i] = Health(z);
            if (i == 0)
            {
                World.Run("wait 0.1");
                float scale = z.transform.localScale.x;
                Assert.True(scale < 0.8f);
                World.Run("wait 1");
                Assert.True(z.transform.localScale.x > scale, "grows as it walks down the road");
            }
            Assert.Equal("Wave 1", Text("Canvas/HUD/WaveLabel"));
            z.GetComponent<HitTarget>().FindPart("Body").Hit(1000);
        }
        Assert.Equal(new[] { 100, 100, 100, 100, 300 }, health);
        Assert.Equal("Wave 2", Text("Canvas/HUD/WaveLabel"));
        Assert.Equal(7, level.objective);
        Assert.Equal(7, wave.waveAmount);
        Assert.True(World.Until(() => Zombie.aliveZombies.Count > 0), "spawning goes on in wave 2");
    }

    /// <summary>
    /// Five zombies are placed at x -2 to 2, y 1. Only the first three have groaned after 0.1 s. A
    /// dropChance of 100 on the last one gives exactly one drop button once every head is shot off.
    /// Each zombie's first part swaps its live object for an unparented detached one. All five are
    /// gone 2.1 s later.
    /// </summary>
    [Fact]
    public void ZombieDeath()
    {
        World.Play();
        var zombies = Enumerable.Range(0, 5).Select(i => World.Zombie(i - 2, 1)).ToArray();
        zombies[4].dropChance = 100;
        World.Run("wait 0.1");
        Assert.Equal(new[] { 1, 1, 1, 0, 0 }, zombies.Select(z => z.groan.playCount));
        foreach (var z in zombies) z.GetComponent<HitTarget>().FindPart("Head").Hit(1000);
        Assert.Empty(Zombie.aliveZombies);
        Assert.All(zombies, z => Assert.True(!z.parts[0].alivePart.activeSelf && z.parts[0].detachedPart.activeSelf
            && z.parts[0].detachedPart.transform.parent == null));
        Assert.Equal("Wave 2", Text("Canvas/HUD/WaveLabel"));
        Assert.Single(Object.FindObjectsOfType<DropButton>());
        World.Run("wait 2.1");
        Assert.All(zombies, z => Assert.True(z == null));
    }

    /// <summary>
    /// Zombies placed at y -2.5 cross the dead line. One costs a heart, so the count reads x2 and
    /// the Activate animation plays. Two more end the game, with SizeDisappearing as the last heart
    /// animation and the GameOver screen shown. Six more seconds clear every zombie, and the log
    /// shows an interstitial ad opened.
    /// </summary>
    [Fact]
    public void DeadLineEndsTheGame()
    {
        World.Play();
        World.AdsDue();
        var heart = World.Get<Animation>("Canvas/HUD/Hearts");
        World.Zombie(0, -2.5f);
        World.Run("wait 0.1");
        Assert.Equal("x2", Text("Canvas/HUD/Hearts/Count"));
        Assert.Equal("Activate", heart.played.Last());
        World.Zombie(1, -2.5f);
        World.Zombie(-1, -2.5f);
        string log = World.Log(() => World.Run("wait 1.2"));
        Assert.Equal("SizeDisappearing", heart.played.Last());
        Assert.True(GameScript.isGameOver);
        World.Find("Canvas/GameOver");
        log += World.Log(() => World.Run("wait 6"));
        Assert.Empty(Zombie.aliveZombies);
        Assert.Contains("Interstitial ad is opened", log);
    }

    /// <summary>
    /// Two bombs and one breath are opened as drops, so the bomb slot #2 shows a count of 2. Using
    /// the breath in slot #3 holds the far walking zombie in place for 0.5 s while its particles
    /// play, with the fill bar between half and nearly full. One bomb then leaves the near zombie
    /// at or below 0 and the far one at about 15. With one bomb left, slot #2 stays but loses its
    /// Count label.
    /// </summary>
    [Fact]
    public void Boosts()
    {
        World.Play();
        var near = World.Zombie(0, 0);
        var far = World.Zombie(0, 3, true);
        var bomb = DropManager.current.GetBoostByName("Bomb");
        bomb.Open(Vector3.zero);
        bomb.Open(Vector3.zero);
        DropManager.current.GetBoostByName("Breath").Open(Vector3.zero);
        World.Run("wait 0.1");
        Assert.Equal("2", Text("Canvas/Drops/#2/Count"));
        World.Run("click Canvas/Drops/#3");
        float y = far.transform.position.y;
        World.Run("wait 0.5");
        Assert.Equal(y, far.transform.position.y);
        Assert.True(World.Get<ParticleSystem>("Field/Breath").isPlaying);
        Assert.InRange(World.Get<Image>("Canvas/Drops/#3/Fill").fillAmount, 0.5f, 0.99f);
        World.Run("click Canvas/Drops/#2", "wait 1.2");
        Assert.True(Health(near) <= 0);
        Assert.InRange(Health(far), 14, 16);
        Assert.True(World.Get<ParticleSystem>("Field/Bomb/Explosion").isPlaying);
        World.Find("Canvas/Drops/#2");
        Assert.Null(Commands.Find("Canvas/Drops/#2/Count"));
    }

    /// <summary>
    /// Pausing stops all play. After 17 paused seconds, both knives and the walker have not moved,
    /// all six zombies are alive, and the walker still has 100 health, even though a bomb was
    /// activated just before the click. Escape closes the pause screen, the knives climb, and the
    /// walker moves down and takes damage. A zombie added after the resume has not groaned 1.2 s
    /// later. The R key destroys the game and shows the menu.
    /// </summary>
    [Fact]
    public void PauseAndKeys()
    {
        var game = World.Play();
        for (int i = 0; i < 3; i++) World.Zombie(i - 1.5f, 3);
        World.Run("wait 0.1");
        var walker = World.Zombie(1.5f, 1.5f, true);
        World.Zombie(-1.5f, 1.5f);
        World.Zombie(-1.5f, 0);
        World.Run("drag 540 190 540 600", "wait 0.1");
        var flying = Knives().Single().transform;
        // A knife released in the frame of the pause click waits for the continue as well.
        World.Run("drag 540 190 540 600");
        var released = Knives().Single(k => k.transform != flying).transform;
        var bomb = DropManager.current.GetBoostByName("Bomb");
        bomb.Open(Vector3.zero);
        bomb.Activate();
        World.Run("click Canvas/HUD/PauseButton");
        var at = new[] { flying.position, released.position };
        var stand = walker.transform.position;
        World.Run("wait 17");
        World.Find("Canvas/Pause");
        World.Near(at[0], flying.position, 0);
        World.Near(at[1], released.position, 0);
        World.Near(stand, walker.transform.position, 0);
        Assert.Equal(6, Zombie.aliveZombies.Count);
        Assert.Equal(100, Health(walker));

        World.Run("key Escape", "wait 0.1");
        Assert.Null(Commands.Find("Canvas/Pause"));
        Assert.True(flying.position.y > at[0].y && released.position.y > at[1].y);
        var late = World.Zombie(1.5f, 0);
        World.Run("wait 1.2");
        Assert.Equal(0, late.groan.playCount);
        Assert.True(walker.transform.position.y < stand.y);
        Assert.True(Health(walker) < 100);

        World.Run("key R", "wait 0.1");
        Assert.True(game == null);
        World.Find("Canvas/Menu");
    }

    /// <summary>
    /// The menu shows 120 coins right after this load. A transaction of 30 shows and saves 150.
    /// After the static total is cleared to 0, a menu reload shows the saved 150 again rather than
    /// the cleared value.
    /// </summary>
    [Fact]
    public void Coins()
    {
        World.Load(0, 1, 120);
        Assert.Equal("120", Text("Canvas/Menu/Coins"));
        CoinManager.Transact(30);
        World.Run("wait 0.1");
        Assert.Equal("150", Text("Canvas/Menu/Coins"));
        Assert.Equal(150, PlayerPrefs.GetInt("Coins"));
        CoinManager.coins = 0;
        World.Run("scene 0", "wait 0.1");
        Assert.Equal("150", Text("Canvas/Menu/Coins"));
    }

    /// <summary>
    /// Starting from 100 coins, a locked slot opens no dialog. Buying the cleaver for 50 logs an
    /// analytics event, selects its slot and leaves 50. The upgrade spends the other 50 and takes
    /// the cleaver to level 2 with damage 110, after which the upgrade button is gone. A menu
    /// reload keeps the cleaver selected at level 2.
    /// </summary>
    [Fact]
    public void KnifeShop()
    {
        World.Load(0, 1, 100);
        var cleaver = World.Get<Image>("Canvas/Menu/Shop/1");
        Assert.Equal("slot_available", cleaver.sprite.name);
        Assert.Equal("50", Text("Canvas/Menu/Shop/1/CostBar/Cost"));
        Assert.Equal("slot_locked", World.Get<Image>("Canvas/Menu/Shop/2").sprite.name);
        World.Run("click Canvas/Menu/Shop/2");
        Assert.Null(Commands.Find("Canvas/Dialogs"));
        World.Run("click Canvas/Menu/Shop/1");
        Assert.Equal("Damage: 100\nSpeed: 13\nPenetration: 1", Text("Canvas/Dialogs/Buy/Attributes"));
        string log = World.Log(() => World.Run("click Canvas/Dialogs/Buy/BuyButton", "wait 0.1"));
        Assert.Contains("Analytics event buy_weapon {id: 1}", log);
        Assert.Equal("slot_selected", cleaver.sprite.name);
        Assert.Equal("slot_available", World.Get<Image>("Canvas/Menu/Shop/0").sprite.name);
        Assert.Equal("Cleaver", Text("Canvas/Menu/Stats/Name"));
        Assert.Equal(50, CoinManager.coins);

        World.Run("click Canvas/Menu/Stats/UpgradePrice/UpgradeButton", "wait 0.1");
        Assert.Equal(0, CoinManager.coins);
        Assert.Equal(new[] { "2", "110", "13", "1" }, new[] { "Level", "Damage", "Speed", "Penetration" }.Select(f => Text("Canvas/Menu/Stats/" + f)));
        Assert.Equal("Increase", World.Get<Animation>("Canvas/Menu/Stats/Damage").played.Last());
        Assert.Null(Commands.Find("Canvas/Menu/Stats/UpgradePrice/UpgradeButton"));

        World.Run("scene 0", "wait 0.1");
        Assert.Equal(new[] { "Cleaver", "2", "110" }, new[] { "Name", "Level", "Damage" }.Select(f => Text("Canvas/Menu/Stats/" + f)));
        Assert.Equal("slot_selected", World.Get<Image>("Canvas/Menu/Shop/1").sprite.name);
    }

    /// <summary>
    /// Once the gift timer reads Ready!, a click with rewarded ads turned off pays 50 coins with no
    /// dialog. After a reload, the countdown reads between 50 and 59 seconds and the shine is gone.
    /// Setting the saved gift time to one second in the past makes it ready after the next reload.
    /// A click then asks to watch an ad: Escape declines without paying, and Yes raises the total
    /// to 100 and restarts the timer.
    /// </summary>
    [Fact]
    public void Gift()
    {
        World.Load(0);
        var gift = World.Get<Gift>("Canvas/Menu/Gift");
        Assert.True(World.Until(() => Text("Canvas/Menu/Gift/Rest") == "Ready!"));
        World.Find("Canvas/Menu/Gift/Shine");
        Assert.Equal("Pulsing", World.Get<Animation>("Canvas/Menu/Gift").played.Last());
        gift.rewardAdsUsing = false;
        World.Run("click Canvas/Menu/Gift", "wait 0.1");
        gift.rewardAdsUsing = true;
        Assert.Null(Commands.Find("Canvas/Dialogs"));
        Assert.Equal(50, CoinManager.coins);

        World.Run("scene 0", "wait 1.5");
        Assert.Matches("^00:00:5[0-9]$", Text("Canvas/Menu/Gift/Rest"));
        Assert.Null(Commands.Find("Canvas/Menu/Gift/Shine"));

        PlayerPrefs.SetString("Gift", DateTime.Now.AddSeconds(-1).ToString());
        World.Run("scene 0", "wait 1.5", "click Canvas/Menu/Gift");
        Assert.Equal("Don't skip ads and get 50 coins!", Text("Canvas/Dialogs/Confirm/Text"));
        World.Run("key Escape");
        Assert.Null(Commands.Find("Canvas/Dialogs"));
        Assert.Equal(50, CoinManager.coins);
        World.Run("click Canvas/Menu/Gift", "click Canvas/Dialogs/Confirm/Yes", "wait 0.2");
        Assert.Equal(100, CoinManager.coins);
        Assert.NotEqual("Ready!", Text("Canvas/Menu/Gift/Rest"));
    }

    /// <summary>
    /// On load the banner height is logged, and tapping the swipe area destroys the banner. After a
    /// menu reload, the same manager is still the only one, and its rewarded video loads. Two
    /// GameOver calls in a row open a single interstitial, and a new one is loaded afterwards. A
    /// rewarded video mutes the listener while it starts, and the volume is back to 1 when it
    /// returns.
    /// </summary>
    [Fact]
    public void Ads()
    {
        string log = World.Log(() => World.Load(0, 2.5f));
        var ads = EndGameAdMobManager.activeManager;
        Assert.Contains("Smart banner heigth (post-load): 168", log);
        Assert.Contains("Banner is destroyed", World.Log(() => World.Run("click SwipeArea")));
        World.Run("scene 0", "wait 0.1");
        Assert.Same(ads, Object.FindObjectsOfType<EndGameAdMobManager>().Single());
        Assert.True(World.Until(() => ads.rewardBasedVideo.IsLoaded()));

        World.AdsDue();
        log = World.Log(() => { ads.GameOver(); ads.GameOver(); Commands.Wait(2.1f); });
        Assert.Single(Regex.Matches(log, "Interstitial ad is opened"));
        Assert.Contains("Interstitial ad is loaded", log);

        float volume = -1;
        // The handler records the volume at the moment the ad starts, since by the time
        // ShowRewardedBasedVideo returns it is 1 again.
        EventHandler<EventArgs> started = (s, e) => volume = AudioListener.volume;
        ads.rewardBasedVideo.OnAdStarted += started;
        ads.ShowRewardedBasedVideo();
        ads.rewardBasedVideo.OnAdStarted -= started;
        Assert.Equal(0, volume);
        Assert.Equal(1, AudioListener.volume);
    }

    /// <summary>
    /// With no store here, the remove-ads purchase fails with a message that Ok dismisses, and the
    /// button stays. Restoring purchases is unsupported except on the iPhone platform. A saved
    /// removed_ads of 1 sets the static removed flag and hides the button after a reload.
    /// </summary>
    [Fact]
    public void RemoveAds()
    {
        World.Load(0);
        var purchase = World.Get<PurchaseManager>("Managers");
        Assert.Equal(0, PlayerPrefs.GetInt("removed_ads", -1));
        World.Run("click Canvas/Menu/RemoveAds");
        Assert.Equal("Purchase failed!", Text("Canvas/Dialogs/Message/Text"));
        World.Run("click Canvas/Dialogs/Message/Ok");
        Assert.Null(Commands.Find("Canvas/Dialogs"));
        World.Find("Canvas/Menu/RemoveAds");
        Assert.Contains("Not supported on this platform", World.Log(purchase.RestorePurchases));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("RestorePurchases continuing: True", World.Log(purchase.RestorePurchases));
        // The platform value is static, so it is set back to Android before the fact goes on.
        Application.platform = RuntimePlatform.Android;

        PlayerPrefs.SetInt("removed_ads", 1);
        World.Run("scene 0", "wait 0.1");
        Assert.True(EndGameAdMobManager.removed);
        Assert.Null(Commands.Find("Canvas/Menu/RemoveAds"));
    }

    /// <summary>
    /// Each click on the settings switch flips the sound. Off mutes the listener, moves the knob to
    /// -60 and makes the On image fully transparent. On restores volume 1 and puts the knob at 60.
    /// Each click plays one sound on the Managers source, giving plays + 2.
    /// </summary>
    [Fact]
    public void SwitchButtonAndSounds()
    {
        World.Load(0);
        var sound = World.Get<AudioSource>("Managers");
        int plays = sound.playCount;
        World.Run("click Canvas/Menu/Settings", "wait 0.5");
        Assert.Equal("Sound off", Text("Canvas/Menu/Settings/Label"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(-60, World.Find("Canvas/Menu/Settings/Knob").transform.localPosition.x, 1);
        Assert.Equal(0, World.Get<Image>("Canvas/Menu/Settings/On").color.a);
        World.Run("click Canvas/Menu/Settings", "wait 0.5");
        Assert.Equal("Sound on", Text("Canvas/Menu/Settings/Label"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(60, World.Find("Canvas/Menu/Settings/Knob").transform.localPosition.x, 1);
        Assert.Equal(plays + 2, sound.playCount);
    }

    /// <summary>
    /// The shop and stats panels share one skin, wood or metal, and the background is one of three
    /// sprites. After 3 s the tap hint has pulsed exactly once, the background hand has risen 4
    /// units from y -7.1 to -3.1, and the background audio has played once.
    /// </summary>
    [Fact]
    public void SkinsSpritesAndBackground()
    {
        World.Load(0);
        string shop = World.Get<Image>("Canvas/Menu/Shop").sprite.name;
        Assert.Matches("^shop_(wood|metal)$", shop);
        Assert.Equal(shop.Replace("shop", "stats"), World.Get<Image>("Canvas/Menu/Stats").sprite.name);
        Assert.Contains(World.Get<Image>("Canvas/Menu/Background").sprite.name, new[] { "bg_graveyard", "bg_street", "bg_forest" });
        var tap = World.Get<Animation>("Canvas/Menu/TapHint");
        Assert.Empty(tap.played);
        var hand = World.Find("Background/Hand3").transform;
        Assert.Equal(-7.1f, hand.position.y, 2);
        World.Run("wait 3");
        Assert.Equal(new[] { "Pulse" }, tap.played);
        Assert.Equal(-3.1f, hand.position.y, 2);
        Assert.Equal(1, World.Get<AudioSource>("Background").playCount);
    }

    /// <summary>
    /// After 0.5 s of waiting, the spinner is near 90 degrees, the random-direction object has
    /// turned, the flame is about 1 unit from (2, 3) and the debris has left (2, 1.5). After 1.7 s
    /// more, the explosion object is destroyed, the sparks are inactive, and the flame has stopped
    /// with its translate script disabled. The flame object itself is destroyed a second later.
    /// </summary>
    [Fact]
    public void CfxEffects()
    {
        World.Load(1, 0.5f);
        var explosion = World.Find("Effects/Explosion");
        var sparks = World.Find("Effects/Sparks");
        var flame = World.Get<ParticleSystem>("Effects/Flame");
        World.Run("wait 0.5");
        Assert.InRange(World.Find("Effects/Spinner").transform.eulerAngles.z, 88, 92);
        Assert.NotEqual(0, World.Find("Effects/RandomDir").transform.eulerAngles.z);
        Assert.InRange((flame.transform.position - new Vector3(2, 3)).magnitude, 0.9f, 1.1f);
        Assert.True((World.Find("Effects/Debris").transform.position - new Vector3(2, 1.5f)).magnitude > 0.1f);
        Assert.InRange(World.Find("MainCamera").transform.eulerAngles.y, 9, 11);
        World.Run("wait 1.7");
        Assert.True(explosion == null);
        Assert.False(sparks.activeSelf);
        Assert.False(flame.isPlaying);
        Assert.False(flame.GetComponent<CFX_Demo_Translate>().enabled);
        World.Run("wait 1");
        Assert.True(flame == null);
    }

    /// <summary>
    /// Within one second, both cubes move by (2, -2): CubeA from (-4, 2) to (-2, 0) and CubeB from
    /// (-1, 2) to (1, 0). The sequence target ends at (3, 2) with a y scale near 0.2 and a rotation
    /// of 135 degrees about y.
    /// </summary>
    [Fact]
    public void TweenDemos()
    {
        World.Load(1);
        var a = World.Find("Basics/CubeA").transform;
        var target = World.Find("Sequences/Target").transform;
        World.Near(new Vector3(-4, 2), a.position);
        var b = World.Find("Basics/CubeB").transform;
        World.Near(new Vector3(-1, 2), b.position);
        Assert.Equal(2, target.position.y, 1);
        World.Run("wait 1");
        World.Near(new Vector3(-2, 0), a.position);
        World.Near(new Vector3(1, 0), b.position);
        World.Near(new Vector3(3, 2), target.position);
        Assert.Equal(0.2f, target.localScale.y, 1);
        World.Near(new Vector3(0, 135), target.eulerAngles, 0.5f);
    }

    /// <summary>
    /// The flip clip's playable logs the flags copied from its template and shows them on the
    /// canvas. The death_02 track time falls by about 0.5 over 0.5 s, so it runs backwards at
    /// normal speed. After 0.7 s more, it has wrapped to a time above 1.
    /// </summary>
    [Fact]
    public void SpineAndFlipClip()
    {
        string log = World.Log(() => World.Load(1, 0.5f));
        Assert.Contains("Flip clip playable: flipX True, flipY False", log);
        Assert.Equal("flipX True flipY False", Text("Canvas/FlipClip"));
        var track = World.Get<SkeletonAnimation>("Spine").AnimationState.GetCurrent(0);
        Assert.Equal("death_02", track.Animation.name);
        float before = track.trackTime;
        World.Run("wait 0.5");
        Assert.InRange(track.trackTime, before - 0.55f, before - 0.45f);
        World.Run("wait 0.7");
        Assert.True(track.trackTime > 1, "plays backwards and loops from the end");
    }

    /// <summary>
    /// Clicking Explode plays the stretch particles at (0, -4) with scale (0.75, 0.5, 1), and the
    /// shards' start size x matches the 0.75. Reading the shards' material makes a per-renderer
    /// copy that keeps the crate texture. The Appear and Disappear buttons play the matching
    /// animation on the spawned item.
    /// </summary>
    [Fact]
    public void StretchParticleAndAnimatedItem()
    {
        World.Load(1);
        World.Run("click Canvas/Explode");
        var stretch = World.Get<ParticleSystem>("Stretch");
        Assert.True(stretch.isPlaying);
        World.Near(new Vector3(0, -4), stretch.transform.position);
        World.Near(new Vector3(0.75f, 0.5f, 1), stretch.transform.localScale);
        var shards = World.Get<ParticleSystem>("Stretch/Shards");
        Assert.Equal("crate_texture", shards.GetComponent<Renderer>().material.mainTexture.name);
        Assert.Equal(0.75f, shards.main.startSizeX, 3);
        var item = World.Get<Animation>("Canvas/Item(Clone)");
        World.Run("click Canvas/Appear");
        Assert.Equal("Appear", item.played.Last());
        World.Run("click Canvas/Disappear");
        Assert.Equal("Disappear", item.played.Last());
    }
}
