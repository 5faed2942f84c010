/*
 * Builds the two playable scenes in code by creating objects, attaching components and setting
 * their fields. Register hands the Game and Effects builders to SceneManager once, in that order.
 * Small helpers each create one object or component with shared defaults. The builders call them
 * in an order where everything a field points to exists before it is assigned. Objects under a
 * Canvas are laid out in screen pixels and world objects in camera units.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The two scenes as the Unity editor would have saved them: objects, components and their fields.
public static class Scenes
{
    /// <summary>
    /// Set on the first call so repeated Register calls add no duplicate scenes.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        // Game is handed over first and Effects second; Program loads scene 0 at start and the
        // scene command accepts 0 or 1.
        SceneManager.RegisterScene(Game);
        SceneManager.RegisterScene(Effects);
    }

    /// <summary>
    /// Sprites carry only a name, which is what show prints.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };

    // UI objects (under the Canvas) get a RectTransform and are placed in screen pixels.
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        // A RectTransform is added for the Canvas itself and for any child of a RectTransform. As
        // a result every object under a canvas gets one, and Game can cast the canvas and menu
        // transforms to RectTransform.
        var go = new GameObject(name, parent is RectTransform || name == "Canvas" ? new[] { typeof(RectTransform) } : new Type[0]);
        // Passing false keeps the local values, so the position set next is relative to the
        // parent; for UI that is an offset in pixels from the parent's centre.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        // Inactive objects are skipped by Find's child steps and by show.
        go.SetActive(active);
        return go;
    }

    static Text Txt(Transform p, string name, float x, float y, string text, int size = 40)
    {
        var t = Obj(name, p, x, y).AddComponent<Text>();
        t.text = text;
        t.fontSize = size;
        return t;
    }

    static Image Img(Transform p, string name, float x, float y, string sprite, bool active = true)
    {
        var i = Obj(name, p, x, y, active).AddComponent<Image>();
        i.sprite = Spr(sprite);
        return i;
    }

    /// <summary>
    /// Shared by every button with sound; it reads the static SoundManagerScript.buttonAudioSource
    /// when a click happens, not when the button is built.
    /// </summary>
    static void Sound() => SoundManagerScript.buttonAudioSource.Play();

    static Button Btn(Transform p, string name, float x, float y, string label, UnityAction click, bool sound = true)
    {
        // Every button is an Image with the button sprite plus a Button component.
        var b = Img(p, name, x, y, "button").gameObject.AddComponent<Button>();
        // A null label skips the Label child; the Settings switch adds its own text instead.
        if (label != null) Txt(b.transform, "Label", 0, 0, label);
        // The sound listener is added before the click action, so it is invoked first; callers
        // pass false for buttons that should stay silent.
        if (sound) b.onClick.AddListener(Sound);
        b.onClick.AddListener(click);
        return b;
    }

    static Animation Anim(GameObject go, params string[] clips)
    {
        var a = go.AddComponent<Animation>();
        // Clips do not start by themselves. Each one has length 1 and is stored under its own
        // name, and the first becomes the default clip; with no names the default stays unset.
        a.playAutomatically = false;
        foreach (var c in clips) a.AddClip(new AnimationClip { name = c, length = 1 }, c);
        if (clips.Length > 0) a.clip = a.GetClip(clips[0]);
        return a;
    }

    static ParticleSystem Ps(Transform p, string name, float x = 0, float y = 0, bool active = true, bool onAwake = true, bool loop = false)
    {
        // Defaults are active, play on awake and no looping; callers override these for effects
        // started from code.
        var ps = Obj(name, p, x, y, active).AddComponent<ParticleSystem>();
        ps.playOnAwake = onAwake;
        var m = ps.main;
        m.loop = loop;
        return ps;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, string tag = null, int layer = 0)
    {
        // Every box is a trigger. The layer is always assigned, so omitting it resets the layer to
        // 0, while a tag is set only when one is given.
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = true;
        if (tag != null) go.tag = tag;
        go.layer = layer;
        return c;
    }

    static SpriteRenderer Sr(GameObject go, string sprite)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = Spr(sprite);
        return r;
    }

    static GameObject Cam()
    {
        // The MainCamera tag is what Camera.main looks for, which Click uses for world objects.
        // With orthographic size 5 the view is 10 units tall, so y runs from -5 to 5 around the
        // camera at the origin.
        var cam = Obj("MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 5;
        return cam;
    }

    static void Back(GameObject go, UnityAction a)
    {
        // The back key calls the given action, which in Game matches the panel's own cancel or
        // continue button.
        go.AddComponent<BackKey>().OnBackClick.AddListener(a);
    }

    static void Game()
    {
        Cam();
        // All manager components share this one object.
        var m = Obj("Managers");
        m.AddComponent<CoinManager>();
        m.AddComponent<SoundManagerScript>().buttonSound = m.AddComponent<AudioSource>();
        var pause = m.AddComponent<PauseMenu>();
        m.AddComponent<BalancedAudioPlayer>();
        m.AddComponent<ReloadSceneOnKeyDown>();
        var drops = m.AddComponent<DropManager>();
        // Builds a boost whose icon sprite name is the lower-cased name plus _icon, so CoinGift
        // uses coingift_icon.
        Boost B(string n, int chance, BoostUsingType t, float value, float time, Color c) => new Boost
        { name = n, chance = chance, boostUsingType = t, value = value, startUsingDuration = time, icon = Spr(n.ToLower() + "_icon"), color = c };
        drops.boosts = new[] { B("Bomb", 10, BoostUsingType.Period, 100, 1, Color.red), B("Breath", 10, BoostUsingType.Period, 0, 3, new Color(0, 1, 1)),
            B("CoinGift", 0, BoostUsingType.Once, 50, 0, Color.yellow) };
        var km = m.AddComponent<KnifeManager>();
        var purchase = m.AddComponent<PurchaseManager>();
        m.AddComponent<StandartPurchaseManager>();
        var ads = Obj("Ads");
        ads.AddComponent<Timer>().adMobManager = ads.AddComponent<EndGameAdMobManager>();

        // Prefabs: knives, zombies, the drop button, the aim segment and the rock burst.
        var prefabs = Obj("Prefabs", null, 0, 0, false).transform;
        string[] kn = { "Kitchen", "Cleaver", "Machete" };
        // Read by index i: the Cleaver costs 50, deals 100 damage, has penetration 1 and holds 4
        // in its magazine.
        int[] cost = { 0, 50, 300 }, dmg = { 50, 100, 70 }, pen = { 2, 1, 3 }, mag = { 5, 4, 3 };
        var knives = km.knives = new Knife[3];
        for (int i = 0; i < 3; i++)
        {
            var go = Obj(kn[i] + "Knife", prefabs);
            Sr(go, "knife_" + kn[i].ToLower());
            go.AddComponent<Rigidbody2D>();
            Box(go, 0.15f, 0.6f, null, 2);
            go.AddComponent<PerspectiveScaler>();
            var k = knives[i] = go.AddComponent<Knife>();
            k.knifeName = kn[i];
            k.image = Spr("knife_" + kn[i].ToLower());
            k.ID = i;
            k.cost = cost[i];
            k.Damage = k.initDamage = dmg[i];
            // Speeds come out as 12, 13 and 14; only the Kitchen knife is available at first, and
            // only the Cleaver starts spinning, at 720.
            k.Speed = k.initSpeed = 12 + i;
            k.Penetration = k.initPenetration = pen[i];
            k.Available = i == 0;
            k.magazineAmount = mag[i];
            k.startAngularVelocity = i == 1 ? 720 : 0;
            k.startUpgradeCost = 50;
            k.upgradeCostIncrement = 25;
            // Every knife gets the same three level modifiers.
            k.levelModifiers = new List<KnifeLevelModifier> {
                new KnifeLevelModifier { attribute = KnifeAttribute.Damage, changingType = ValueChangingType.Add, value = 10 },
                new KnifeLevelModifier { attribute = KnifeAttribute.Speed, changingType = ValueChangingType.Multiply, value = 1.1f, levelMultiplicity = 2 },
                new KnifeLevelModifier { attribute = KnifeAttribute.Penetration, changingType = ValueChangingType.Add, value = 1, levelMultiplicity = 5 } };
        }
        string[] zn = { "Walker", "Runner" };
        var zombies = new Zombie[2];
        for (int i = 0; i < 2; i++)
        {
            var go = Obj(zn[i], prefabs);
            Sr(go, "zombie_" + zn[i].ToLower());
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            Box(go, 0.8f, 1.4f, "fruit");
            var ht = go.AddComponent<HitTarget>();
            // Walker gets health 100, spawn chance 3 and speed 0.6; Runner gets 60, 1 and 1.0.
            ht.health = 100 - 40 * i;
            ht.splashColor = new Color(0.5f, 0.8f, 0.2f);
            // Body and head parts both reference the same HitTarget; only the head sets a
            // multiplier, 2.
            var body = go.AddComponent<HitTargetPart>();
            body.partName = "Body";
            body.main = ht;
            go.AddComponent<PerspectiveScaler>();
            var z = zombies[i] = go.AddComponent<Zombie>();
            z.groan = go.AddComponent<AudioSource>();
            z.spawnChance = 3 - 2 * i;
            z.speed = 0.6f + 0.4f * i;
            z.dropChance = 30;
            var head = Obj("Head", go.transform, 0, 0.9f);
            Sr(head, "zombie_head");
            Box(head, 0.5f, 0.5f, "fruit");
            var hp = head.AddComponent<HitTargetPart>();
            hp.partName = "Head";
            hp.multiplier = 2;
            hp.main = ht;
            // The detached head starts inactive at the live head's spot, and the ZombiePart entry
            // pairs the two under the name Head.
            var lost = Obj("LostHead", go.transform, 0, 0.9f, false);
            Sr(lost, "zombie_head_detached");
            z.parts = new[] { new ZombiePart { name = "Head", alivePart = head, detachedPart = lost } };
        }
        var dropTemplate = Img(prefabs, "DropButton", 0, 0, "drop_button");
        // SizeAppearing is listed first, so it becomes the default clip.
        Anim(dropTemplate.gameObject, "SizeAppearing", "Activate", "SizeDisappearing");
        var dropButton = dropTemplate.gameObject.AddComponent<DropButton>();
        dropButton.boostIcon = Img(dropTemplate.transform, "Icon", 0, 0, "boost_icon");
        dropButton.boostCount = Txt(dropTemplate.transform, "Count", 40, -40, "1");
        // The fill image starts inactive.
        dropButton.fill = Img(dropTemplate.transform, "Fill", 0, 0, "fill", false);
        var segment = Sr(Obj("AimSegment", prefabs), "aim_dots");
        segment.size = new Vector2(0.1f, 1);
        var rocks = Ps(prefabs, "RockBurst");
        Ps(rocks.transform, "Rocks");
        Ps(rocks.transform, "Dust");
        rocks.gameObject.AddComponent<CFX_AutoDestructShuriken>();

        // The world: the hand (GameScript), the road, the menu background, the play field and the swipe area.
        var hand = Obj("Hand", null, 0, -4);
        Sr(hand, "hand_knife");
        var gs = hand.AddComponent<GameScript>();
        var road = Obj("Road");
        Sr(road, "road");
        var rw = road.AddComponent<RoadSidesWrapper>();
        rw.width = 1;
        // Road corners form a trapezoid 3.2 wide at the top edge y 5 and 5.6 wide at the bottom
        // edge y -5, both on the camera's view edges.
        rw.topLPoint = Obj("TopL", road.transform, -1.6f, 5).transform;
        rw.topRPoint = Obj("TopR", road.transform, 1.6f, 5).transform;
        rw.bottomLPoint = Obj("BottomL", road.transform, -2.8f, -5).transform;
        rw.bottomRPoint = Obj("BottomR", road.transform, 2.8f, -5).transform;
        rw.screenSideL = Obj("SideL", road.transform);
        rw.screenSideR = Obj("SideR", road.transform);
        rw.screenSideL.tag = rw.screenSideR.tag = "side collider";
        // The top collider lies just beyond the view, at y 6, and is 20 wide.
        Box(Obj("Top", road.transform, 0, 6), 20, 1, "top collider");
        var back = Obj("Background");
        back.AddComponent<AudioSource>();
        var zb = back.AddComponent<ZombieDynamicBackGround>();
        zb.background = Sr(Obj("Graveyard", back.transform), "graveyard").transform;
        zb.hands = new Transform[4];
        // Hands land at x -2.1, -0.7, 0.7 and 2.1, with y alternating between -3.5 and -3.1
        // through i % 2.
        for (int i = 0; i < 4; i++) zb.hands[i] = Sr(Obj("Hand" + i, back.transform, -2.1f + 1.4f * i, -3.5f + i % 2 * 0.4f), "zombie_hand").transform;
        zb.rockThroughEffect = rocks;
        zb.minDelay = 0.5f;
        zb.maxDelay = 2.5f;

        // The canvas (screen pixels, centre at 540, 960).
        var canvas = Obj("Canvas", null, 540, 960).transform;
        ((RectTransform)canvas).sizeDelta = new Vector2(1080, 1920);
        var menu = Obj("Menu", canvas);
        ((RectTransform)menu.transform).sizeDelta = new Vector2(1080, 1920);
        menu.AddComponent<AdaptToBanner>().relativeScreenHeight = 1920;
        var rs = Img(menu.transform, "Background", 0, 0, "bg").gameObject.AddComponent<RandomSprite>();
        rs.sprites = new[] { Spr("bg_graveyard"), Spr("bg_street"), Spr("bg_forest") };
        Txt(menu.transform, "Title", 0, 650, "Zombie Knives", 80);
        Txt(menu.transform, "Coins", 0, 850, "0").gameObject.AddComponent<CoinTag>();
        var tap = Txt(menu.transform, "TapHint", 0, -600, "Tap to play").gameObject.AddComponent<AutoAnimation>();
        tap.animationClip = new AnimationClip { name = "Pulse", length = 1 };
        tap.delay = 1.5f;

        var giftImage = Img(menu.transform, "Gift", -380, 820, "gift");
        var giftGo = giftImage.gameObject;
        var giftAnim = Anim(giftGo, "Ready", "Pulsing");
        var timer = giftGo.AddComponent<TimeRemaining>();
        timer.timerName = "Gift";
        timer.minutes = 1;
        var gift = giftGo.AddComponent<Gift>();
        gift.rewardAdsUsing = true;
        gift.timeRemaining = timer;
        gift.giftImage = giftImage;
        gift.activeColor = Color.white;
        gift.unactiveColor = new Color(0.5f, 0.5f, 0.5f);
        gift.restText = Txt(giftGo.transform, "Rest", 0, -90, "", 30);
        gift.activeWhenReady = new[] { Img(giftGo.transform, "Shine", 0, 0, "gift_shine").gameObject };
        // Claiming the gift grants 50 coins; clicking the gift calls ConfirmGettingGift, and the
        // confirm dialog is assigned further down.
        gift.OnGettingGift.AddListener(() => gift.GetCoins(50));
        giftGo.AddComponent<Button>().onClick.AddListener(gift.ConfirmGettingGift);

        SwitchButton sw = null;
        // sw is declared before the call so the click lambda can capture it; the lambda runs only
        // on a click, after sw is assigned. A click flips the switch and then sets the volume to 1
        // or 0 to match.
        sw = Btn(menu.transform, "Settings", 380, 820, null, () => { sw.Change(); SoundManagerScript.SetVolume(sw.on ? 1 : 0); }).gameObject.AddComponent<SwitchButton>();
        // The starting state comes from the current volume. The knob, the On image's alpha and the
        // label are laid out from it: knob at +60 when on and -60 when off, label on the opposite
        // side.
        bool on = sw.on = SoundManagerScript.volume > 0;
        sw.onText = "Sound on";
        sw.offText = "Sound off";
        sw.point = Img(sw.transform, "Knob", on ? 60 : -60, 0, "switch_knob").transform;
        sw.stateOnImage = Img(sw.transform, "On", 0, 0, "switch_on");
        sw.stateOnImage.color = new Color(1, 1, 1, on ? 1 : 0);
        sw.text = Txt(sw.transform, "Label", on ? -60 : 60, 0, on ? sw.onText : sw.offText, 30);

        var shop = Img(menu.transform, "Shop", 0, 300, "shop_panel");
        var stats = Img(menu.transform, "Stats", 0, -200, "stats_panel");
        var skin = menu.AddComponent<UISkinning>();
        skin.images = new[] { shop, stats };
        // Each skin lists its sprites in the same order as images: shop first, then stats.
        skin.skins = new[] { new UISkinning.UISkin { name = "Wood", sprites = new[] { Spr("shop_wood"), Spr("stats_wood") } },
            new UISkinning.UISkin { name = "Metal", sprites = new[] { Spr("shop_metal"), Spr("stats_metal") } } };
        skin.randomInitID = skin.selectOnStart = true;
        var sel = stats.gameObject.AddComponent<SelectKnifeScript>();
        km.selector = sel;
        sel.selected = Img(stats.transform, "Knife", 0, 170, "knife");
        sel.nameField = Txt(stats.transform, "Name", 0, 90, "");
        // Each stat has a value text at x 150 with an Increase clip and a label at x -150 showing
        // the stat name.
        Text Stat(string n, float y) { var t = Txt(stats.transform, n, 150, y, ""); Anim(t.gameObject, "Increase"); Txt(stats.transform, n + "Label", -150, y, n); return t; }
        sel.levelField = Stat("Level", 30);
        sel.damageField = Stat("Damage", -30);
        sel.speedField = Stat("Speed", -90);
        sel.penetrationField = Stat("Penetration", -150);
        // The upgrade button sits in the price block, which hides at the knife's max level.
        var upgrade = Obj("UpgradePrice", stats.transform, -150, -230).transform;
        sel.upgradePriceField = Txt(upgrade, "Price", 0, 0, "");
        sel.upgradeButton = Btn(upgrade, "UpgradeButton", 300, 0, "Upgrade", km.LevelUp);
        // This effect does not play on awake.
        sel.upgradeEffect = Ps(stats.transform, "UpgradeEffect", 0, 170, true, false);
        var removeAds = Btn(menu.transform, "RemoveAds", -250, -800, "Remove ads", () => purchase.BuyNonConsumable("remove_ads"));
        var restore = Btn(menu.transform, "Restore", 250, -800, "Restore", purchase.RestorePurchases);

        var dropPanel = Obj("Drops", canvas);
        dropPanel.AddComponent<ObjectGroupCentering>();
        var dp = dropPanel.AddComponent<DropPanel>();
        // The drop panel's borders sit on the right at x 440, at y 300 and 150.
        dp.borderUp = Obj("Top", dropPanel.transform, 440, 300).transform;
        dp.borderBottom = Obj("Bottom", dropPanel.transform, 440, 150).transform;
        dp.template = dropButton;
        dp.dropManager = drops;

        // The HUD starts hidden and is listed with the field in GameScript's playObjects.
        var hud = Obj("HUD", canvas, 0, 0, false);
        var glow = Img(hud.transform, "Glow", 0, 0, "glow_screen");
        // Glow and blood glow start fully transparent.
        glow.color = Color.clear;
        var blood = Img(hud.transform, "BloodGlow", 0, 0, "blood_glow");
        blood.color = new Color(1, 0, 0, 0);
        var hearts = Img(hud.transform, "Hearts", -420, -420, "heart");
        var heartAnim = Anim(hearts.gameObject, "Activate", "SizeDisappearing");
        // The x3 label matches the dead line's health of 3.
        var count = Txt(hearts.transform, "Count", 80, 0, "x3");
        var wave = Txt(hud.transform, "WaveLabel", 0, 700, "", 60);
        Anim(wave.gameObject, "LabelPop");
        var hint = Txt(hud.transform, "ComboHint", 0, 550, "", 60);
        var combo = hint.gameObject.AddComponent<Combo>();
        combo.resetTime = 1.5f;
        // Combo hints are written straight into the hint text.
        combo.OnHint.AddListener(s => hint.text = s);
        var dmgText = Txt(hud.transform, "Damage", 0, 0, "", 40);
        Anim(dmgText.gameObject, "DamagePop");
        dmgText.gameObject.AddComponent<DamageViewEffect>().text = dmgText;
        Btn(hud.transform, "PauseButton", 450, 860, "||", pause.Pause);

        var pausePanel = Img(canvas, "Pause", 0, 0, "shade", false).gameObject;
        Txt(pausePanel.transform, "Title", 0, 200, "Paused", 80);
        Btn(pausePanel.transform, "ContinueButton", 0, 0, "Continue", pause.Continue);
        // The back key and the Continue button both call pause.Continue.
        Back(pausePanel, pause.Continue);
        pause.panel = pausePanel;
        var over = Img(canvas, "GameOver", 0, 0, "shade", false).gameObject;
        Txt(over.transform, "Title", 0, 200, "Game over", 80);
        Txt(over.transform, "Hint", 0, 0, "Tap to restart");

        // All dialogs hang off one inactive shade object, which each dialog also gets as its
        // parent.
        var dialogs = Img(canvas, "Dialogs", 0, 0, "shade", false).gameObject;
        ConfirmDialog Dialog(string n, params string[] buttons)
        {
            var d = Img(dialogs.transform, n, 0, 0, "dialog", false).gameObject.AddComponent<ConfirmDialog>();
            d.parent = dialogs;
            d.text = Txt(d.transform, "Text", 0, 100, "");
            for (int i = 0; i < buttons.Length; i++)
            {
                // Copied on each pass because capturing i itself would see its value after the
                // loop, and every button would then answer no.
                bool yes = i == 0;
                // A single button is centred; two sit at -200 and 200, and the first answers yes.
                Btn(d.transform, buttons[i], buttons.Length == 1 ? 0 : i == 0 ? -200 : 200, -150, buttons[i], () => d.Click(yes));
            }
            // The back key answers no.
            Back(d.gameObject, () => d.Click(false));
            return d;
        }
        var confirm = Dialog("Confirm", "Yes", "No");
        // The confirm dialog also receives the gift's animation through RewardingDialog.
        confirm.gameObject.AddComponent<RewardingDialog>().giftAnim = giftAnim;
        gift.confirmDialog = confirm;
        purchase.messageDialog = Dialog("Message", "Ok");
        purchase.removeAdsButton = removeAds;
        purchase.restorePurchasesButton = restore;
        // The buy dialog is built by hand: it shares the dialogs parent but has its own fields and
        // silent buttons.
        var buyGo = Img(dialogs.transform, "Buy", 0, 0, "dialog", false).gameObject;
        var buy = buyGo.AddComponent<BuyKnifeDialog>();
        buy.parent = dialogs;
        buy.knifeImage = Img(buyGo.transform, "Knife", 0, 250, "knife");
        buy.knifeName = Txt(buyGo.transform, "Name", 0, 150, "");
        buy.knifeCost = Txt(buyGo.transform, "Cost", 0, 90, "");
        buy.knifeAttributes = Txt(buyGo.transform, "Attributes", 0, -20, "", 30);
        Btn(buyGo.transform, "BuyButton", -200, -200, "Buy", buy.Buy, false);
        Btn(buyGo.transform, "CancelButton", 200, -200, "Cancel", buy.Cancel, false);
        Back(buyGo, buy.Cancel);

        for (int i = 0; i < 3; i++)
        {
            // Slots are named 0, 1 and 2 at x -300, 0 and 300, so a path like Canvas/Menu/Shop/1
            // reaches the middle one.
            var b = Img(shop.transform, i.ToString(), -300 + 300 * i, 0, "knife_slot").gameObject.AddComponent<KnifeButton>();
            b.manager = km;
            b.knifeIco = Img(b.transform, "Icon", 0, 0, "knife_icon");
            b.knifeMask = Img(b.transform, "Mask", 0, 0, "knife_mask");
            b.costBar = Obj("CostBar", b.transform, 0, -110);
            b.costTag = Txt(b.costBar.transform, "Cost", 0, 0, "");
            b.buyKnifeDialog = buy;
            b.selectedImage = Spr("slot_selected");
            b.availableImage = Spr("slot_available");
            b.unavailableImage = Spr("slot_locked");
        }

        // The play field, shown when the game starts.
        var field = Obj("Field", null, 0, 0, false);
        var level = field.AddComponent<Level>();
        level.objective = 5;
        level.levelLabel = wave;
        // The wave spawner sits near the top at y 4.3, and its direction (0.1, -1) points mostly
        // down with a slight drift to the right.
        var zw = Obj("Wave", field.transform, 0, 4.3f);
        Box(zw, 5, 1.2f, null, 2);
        var spawner = zw.AddComponent<ZombieWave>();
        spawner.objects = zombies;
        spawner.direction = new Vector3(0.1f, -1);
        spawner.randomSpawnDelay = new Vector2(2, 4);
        spawner.spawnRadius = new Vector2(1.2f, 0.3f);
        // The dead line at y -2.5 is 6 wide, and its dotted line runs from x -2.8 to 2.8 at the
        // same height, inside the collider's span of -3 to 3.
        var line = Obj("DeadLine", field.transform, 0, -2.5f);
        Box(line, 6, 0.3f, null, 2);
        var lineTarget = line.AddComponent<HitTarget>();
        lineTarget.health = 3;
        lineTarget.splashColor = Color.red;
        var dl = line.AddComponent<DeadLine>();
        dl.gameScript = gs;
        dl.text = count;
        dl.heartImage = heartAnim;
        dl.bloodGlow = blood;
        var lr = line.AddComponent<LineRenderer>();
        lr.sharedMaterial = new Material { name = "dotted_line" };
        line.AddComponent<LineRendererDottedLine>().positions = new List<Vector2> { new Vector2(-2.8f, -2.5f), new Vector2(2.8f, -2.5f) };
        // SideHit starts inactive and sets OnlyDeactivate, unlike RockBurst.
        var sideHit = Ps(field.transform, "SideHit", 0, 0, false);
        sideHit.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        var bombGo = Obj("Bomb", field.transform);
        bombGo.AddComponent<AudioSource>();
        var bomb = bombGo.AddComponent<Bomb>();
        bomb.bombSprite = Sr(Obj("BombSprite", bombGo.transform, 0, 0, false), "bomb");
        bomb.particleSystem = Ps(bombGo.transform, "Explosion", 0, 0, false);
        bomb.particleSystem.gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        // Breath particles are active but do not play on awake; they are played by the listener on
        // the Breath component's OnActivate.
        var frost = Ps(field.transform, "Breath", 0, 0, true, false);
        frost.gameObject.AddComponent<Breath>().OnActivate.AddListener(() => frost.Play());
        var pointA = Sr(Obj("PointA", field.transform, 0, 0, false), "point").transform;
        var pointB = Sr(Obj("PointB", field.transform, 0, 0, false), "point").transform;
        var aim = Obj("AimGuide", field.transform, 0, 0, false);
        var dots = aim.AddComponent<DottedLineEffect>();
        dots.template = segment;
        dots.maxDistance = 15;
        // The aim guide's dots use the hand as their base.
        dots.baseDirector = hand.transform;

        // This is the only Slider in the Game scene, so Drag finds it by type.
        var swipe = Obj("SwipeArea", null, 0, -4);
        var slider = swipe.AddComponent<Slider>();
        slider.knife = gs;
        slider.lineRenderer = aim;
        slider.pointA = pointA;
        slider.pointB = pointB;
        swipe.AddComponent<TapAnywhere>().gameScript = gs;

        // GameScript is wired last, once every object it references exists.
        gs.glowEffectScreen = glow.gameObject;
        gs.sideHit = sideHit;
        gs.menu = menu;
        gs.playObjects = new[] { field, hud };
        gs.waves = new[] { spawner };
        gs.level = level;
        gs.gameOverPanel = over;
    }

    static void Effects()
    {
        // The camera rotates around an empty Center object at speed 10.
        var rot = Cam().AddComponent<CFX_Demo_RotateCamera>();
        rot.rotationCenter = Obj("Center").transform;
        rot.speed = 10;

        var fx = Obj("Effects").transform;
        // Explosion leaves OnlyDeactivate unset, while Sparks sets it to true.
        Ps(fx, "Explosion", -2, 3).gameObject.AddComponent<CFX_AutoDestructShuriken>();
        Ps(fx, "Sparks", 0, 3).gameObject.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        // Only the flame loops; it moves up at speed 1 and also carries CFX_AutoStopLoopedEffect.
        var flame = Ps(fx, "Flame", 2, 3, true, true, true).gameObject;
        var move = flame.AddComponent<CFX_Demo_Translate>();
        move.speed = 1;
        move.axis = Vector3.up;
        flame.AddComponent<CFX_AutoStopLoopedEffect>();
        flame.AddComponent<CFX_AutoDestructShuriken>();
        Sr(Obj("Spinner", fx, -2, 1.5f), "spinner").gameObject.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
        var dir = Sr(Obj("RandomDir", fx, 0, 1.5f), "arrow").gameObject.AddComponent<CFX_Demo_RandomDir>();
        dir.max = new Vector3(0, 0, 360);
        var debris = Sr(Obj("Debris", fx, 2, 1.5f), "debris").gameObject.AddComponent<CFX_Demo_RandomDirectionTranslate>();
        debris.speed = 1;
        debris.axis = new Vector3(1, 1, 0);

        var basics = Obj("Basics").AddComponent<Basics>();
        basics.cubeA = Sr(Obj("CubeA", basics.transform, -2, 0), "cube").transform;
        basics.cubeB = Sr(Obj("CubeB", basics.transform, 1, 0), "cube").transform;
        var seq = Obj("Sequences").AddComponent<Sequences>();
        seq.target = Sr(Obj("Target", seq.transform, -1, -2), "cube").transform;

        var spine = Obj("Spine", null, 2, -2);
        // The 1.5-long death_02 animation is added to the skeleton data before
        // DemoSkeletonReversedAnimation is attached.
        spine.AddComponent<SkeletonAnimation>().skeleton.data.animations.Add(new Spine.Animation("death_02", 1.5f));
        spine.AddComponent<DemoSkeletonReversedAnimation>();

        var canvas = Obj("Canvas", null, 540, 960).transform;
        var clip = ScriptableObject.CreateInstance<SpineSkeletonFlipClip>();
        clip.name = "FlipClip";
        clip.template.flipX = true;
        // Creates the clip's playable on a new graph with the Spine object as owner and reads back
        // the behaviour's flip flags, which are both shown on the canvas and logged.
        var flip = ((ScriptPlayable<SpineSkeletonFlipBehaviour>)clip.CreatePlayable(PlayableGraph.Create(), spine)).GetBehaviour();
        Txt(canvas, "FlipClip", 0, 850, "flipX " + flip.flipX + " flipY " + flip.flipY);
        Debug.Log("Flip clip playable: flipX " + flip.flipX + ", flipY " + flip.flipY);

        var crate = Sr(Obj("Crate", null, 0, -4), "crate");
        crate.size = new Vector2(1.5f, 1);
        // The crate's material carries a 64 by 64 texture.
        crate.sharedMaterial = new Material { name = "crate", mainTexture = new Texture2D(64, 64) { name = "crate_texture" } };
        // The stretch effect starts inactive with two child particle systems, each given a
        // Renderer; the Explode button calls ExplodeSprite on the crate.
        var stretch = Ps(null, "Stretch", 0, 0, false).gameObject.AddComponent<StretchParticle>();
        stretch.mat = new Material { name = "stretch" };
        stretch.particles = new[] { Ps(stretch.transform, "Shards"), Ps(stretch.transform, "Dust") };
        foreach (var p in stretch.particles) p.gameObject.AddComponent<Renderer>();
        Btn(canvas, "Explode", 0, -700, "Explode", () => stretch.ExplodeSprite(crate), false);

        var prefabs = Obj("Prefabs", null, 0, 0, false).transform;
        var template = Img(prefabs, "Item", 0, 0, "item");
        // The item template sits under the inactive Prefabs root. AnimatedItem gets its Animation,
        // the canvas and the two clip names, and the two buttons call Appear and Disappear.
        var item = new AnimatedItem(Anim(template.gameObject, "Appear", "Disappear"), canvas, "Appear", "Disappear");
        Btn(canvas, "Appear", -300, -850, "Appear", item.Appear, false);
        Btn(canvas, "Disappear", 300, -850, "Disappear", item.Disappear, false);
    }
}
