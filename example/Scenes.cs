/*
 * Builds the Menu and Level1 scenes in code and registers each builder with SceneManager under its
 * scene name, so a later LoadScene runs the builder. Level1 first makes an inactive holder for
 * templates, then the player with its gun, the camera, the stairs, the jump point chain, the enemy
 * spawns and the boss, then the HUD through GameUI and the store through GunStore on that HUD. Add
 * fills each component's serialized fields by reflection from name and value pairs. A button whose
 * controller is made after it calls the controller through a lambda over a local that is assigned
 * once the controller exists.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scenes as a Unity scene would hold them, built in code. Each holds just
/// the objects, components, serialized field values and names that its scripts look up, with
/// blank sprites; buttons are wired to the scripts' public methods as the inspector wires them.
/// </summary>
public static class Scenes
{
    /// <summary>The settings address the Menu scene's MenuController fetches.</summary>
    public static string SettingsUrl = "";

    /// <summary>
    /// Inactive root made first in Level1; templates parented under it stay inactive in the
    /// hierarchy, so MakeGun, GunStore, GameUI and RewardItem must run after it is set.
    /// </summary>
    private static GameObject _prefabs;

    /// <summary>
    /// Has to run before SceneManager.LoadScene, as Program calls it.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene("Menu", Menu);
        SceneManager.RegisterScene("Level1", Level1);
    }

    /// <summary>
    /// Reads SettingsUrl when the scene loads, so it must be set before LoadScene.
    /// </summary>
    private static void Menu()
    {
        Add<MenuController>(Go("MenuController"), "_api", SettingsUrl, "_loading", Go("Loading"));
    }

    private static void Level1()
    {
        _prefabs = Go("Prefabs", null, false);
        Add<SoundManager>(Go("SoundManager"), "_efxSource", Go("Audio").AddComponent<AudioSource>());
        // The "fire" command finds this object by the name Player and the Gun child that MakeGun
        // adds.
        var player = Go("Player", null, true, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        // The player's gun gets _bulletNum 3, where enemy and boss guns get 1.
        MakeGun(player, "Bullet", 3);
        var camera = Go("Main Camera", null, true, "MainCamera");
        // A z of -10 keeps the camera in front of the 2D objects at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // The shake rises to 0.2 at 0.1 s and falls back to 0 at 0.2 s.
        var shake = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, 0.2f), new Keyframe(0.2f, 0));
        Add<CameraFollow>(camera, "_target", player.transform, "_backgroundAnim", Go("Background", camera).AddComponent<Animation>(), "_shakeCurve", shake, "SmoothSpeed", 0.1f);
        // GameUI returns the canvas, which GunStore uses as the parent of its Store button and
        // panel.
        GunStore(GameUI(1));

        var stairs = new Transform[3];
        for (int i = 0; i < stairs.Length; i++)
        {
            var stair = Go("Stair", null, true, "Ground");
            // With i*2-1 the three stairs stand at y -1, 1 and 3, all named Stair and tagged
            // Ground.
            stair.transform.position = new Vector3(0, i * 2 - 1, 0);
            stair.AddComponent<BoxCollider2D>();
            stair.AddComponent<StairController>();
            stairs[i] = stair.transform;
        }
        // An inactive template under _prefabs, handed to MapController as _onGroundEffect.
        var groundEffect = Go("GroundEffect", _prefabs);
        groundEffect.AddComponent<ParticleSystem>();
        groundEffect.AddComponent<CFX_AutoDestructShuriken>();
        Add<MapController>(Go("Map"), "_listStairs", stairs, "_onGroundEffect", groundEffect);
        Go("Border", null, true, "Border").AddComponent<BoxCollider2D>();
        // JumpPoint1 and BossJumpPoint start active with their own tags; JumpPoint2 starts
        // inactive and untagged.
        var jumpPoint1 = MakeJumpPoint("JumpPoint1", "JumpPoint", true);
        var jumpPoint2 = MakeJumpPoint("JumpPoint2", "Untagged", false);
        var bossJumpPoint = MakeJumpPoint("BossJumpPoint", "BossJumpPoint", true);
        // Linked only after all three exist, since each needs another's transform: 1 to 2, 2 to
        // the boss point, and the boss point back to 1.
        jumpPoint1.SetNextJumpPoint(jumpPoint2.transform);
        jumpPoint2.SetNextJumpPoint(bossJumpPoint.transform);
        jumpPoint2.SetNextBossJumpPoint(bossJumpPoint.transform);
        bossJumpPoint.SetNextJumpPoint(jumpPoint1.transform);

        // A trigger-collider template under _prefabs that is given the player's transform and a
        // _speed of 10.
        var coin = Go("Coin", _prefabs, true, "Coin");
        coin.AddComponent<Rigidbody2D>();
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        Add<CoinController>(coin, "_player", player.transform, "_speed", 10f);
        var spawns = new GameObject[3];
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i] = Go("EnermySpawn" + i);
            // Each spawn EnermySpawn0 to EnermySpawn2 holds one inactive enemy from Enermy(i).
            Add<EnermySpawnScripts>(spawns[i], "enermys", new[] { Enermy(i) });
        }
        // Starts inactive at (2, 7), above the highest enemy at y 4.
        var boss = Go("Boss", null, false);
        boss.transform.position = new Vector3(2, 7, 0);
        boss.AddComponent<Rigidbody2D>();
        var teleport = Go("Teleport", boss, false);
        teleport.AddComponent<SpriteRenderer>();
        var curveY = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.075f, 0.5f), new Keyframe(0.15f, 0.28f));
        var curveX = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.15f, 1));
        var appearance = Go("AppearanceEffect", boss);
        appearance.AddComponent<ParticleSystem>();
        // Head and body colliders are named and tagged BossHead and BossBody by Collider; the boss
        // drops a _coinNumber of 3 from the coin template.
        Add<BossController>(boss, "_id", 1, "_name", "Big Bob", "_curveY", curveY, "_curveX", curveX,
            "_bossAppearance", boss.AddComponent<Animation>(), "_enermyGun", EnermyGun(boss, "BossGun"),
            "_teleport", teleport.transform, "_health", 100, "_hitEffect", HitEffect(boss), "_hitPos", Go("HitPos", boss),
            "_head", Collider("BossHead", boss), "_body", Collider("BossBody", boss), "_circleEffectAppearance", appearance,
            "_coin", coin, "_coinNumber", 3, "_circleHitEffect", CircleHitEffect(boss), "_bossAppearLand", Clip("BossLand"),
            "_bossAppearSpin", Clip("BossSpin"), "_voiceHit", Clip("BossVoice"), "_footClip", Clip("Foot"));
        Add<EnermyListController>(Go("EnermyList"), "_enermySpawns", spawns, "_boss", boss.transform, "_coin", coin,
            "_headShotClip", Clip("HeadShot"), "_bossFight", Clip("BossFight"));

        // A pool of ten DamageText labels, each with an Animation and a DamageTextScript, all
        // starting inactive.
        var damagePopup = Go("DamagePopup");
        damagePopup.AddComponent<RectTransform>();
        var damageTexts = new GameObject[10];
        for (int i = 0; i < damageTexts.Length; i++)
        {
            damageTexts[i] = Label("DamageText", damagePopup).gameObject;
            damageTexts[i].AddComponent<Animation>();
            damageTexts[i].AddComponent<DamageTextScript>();
            damageTexts[i].SetActive(false);
        }
        Add<DamagePopupController>(damagePopup, "_damageTexts", damageTexts);
    }

    /// <summary>The gun store: a panel over the level, opened and closed by buttons wired to its SetActive.</summary>
    private static void GunStore(GameObject hud)
    {
        // Captured by the UnlockRandom lambda and read on click, after the assignment below has
        // set it.
        GunStoreController store = null;
        var panel = Go("PopupGunStore", hud, false);
        // CloseStore sits inside the panel, so while the panel is inactive the "click" command
        // cannot reach it.
        Btn("Store", hud, () => panel.SetActive(true));
        Btn("CloseStore", panel, () => panel.SetActive(false));
        var swipe = Go("ScrollSnap", panel);
        // Six pages, matching the six slides below.
        var screenSwipe = Add<ScreenSwipe>(swipe, "_pageCount", 6);
        // screenSwipe already exists, so its methods are bound directly.
        Btn("NextPage", panel, screenSwipe.NextPage);
        Btn("PreviousPage", panel, screenSwipe.PreviousPage);
        var slides = new Transform[6];
        for (int i = 0; i < slides.Length; i++)
        {
            slides[i] = Go("Slide" + i, swipe).transform;
        }
        var item = Go("ItemGun", _prefabs);
        item.AddComponent<Button>();
        item.AddComponent<Animation>();
        Add<ItemGunController>(item, "_frame", Img("Frame", item), "_body", Img("Body", item), "_name", Label("Name", item),
            "_spriteFrame1", Blank("Frame1"), "_spriteFrame2", Blank("Frame2"));
        var info = Go("PopupGunInfo", panel, false);
        Add<GunInfoController>(info, "_name", Label("GunName", info), "_gun", Img("GunImage", info));
        var beam = Go("Beam", panel);
        beam.AddComponent<Animation>();
        beam.AddComponent<SpriteRenderer>();
        var lamp = Go("Lamp", panel);
        lamp.AddComponent<SpriteRenderer>();
        var offering = Go("Offering", panel);
        // The same object later gets an Image, which the controller receives as
        // _buttonUnlockRandom.
        var unlock = Btn("UnlockRandom", offering, () => store.UnlockRandom());
        unlock.AddComponent<Animation>();
        // The atlas is empty; Sprites gives two blank sprites per list, such as DailyBeam and
        // DailyLamp; the unlock condition label starts at "250".
        store = Add<GunStoreController>(Go("GunStoreController", panel), "_scrollSnap", swipe, "_gunInfoPopup", info,
            "_slide0", slides[0], "_slide1", slides[1], "_slide2", slides[2], "_slide3", slides[3], "_slide4", slides[4], "_slide5", slides[5],
            "_itemGun", item, "_offering", offering, "_lamp", lamp, "_beam", beam, "_atlast", new SpriteAtlas(),
            "_blacklist", Sprites("Blacklist"), "_daily", Sprites("Daily"), "_default", Sprites("Default"),
            "_amountConditionRandom", Label("AmountConditionRandom", offering, "250"), "_buttonUnlockRandom", unlock.AddComponent<Image>());
    }

    /// <summary>The level's HUD and popups with the GameController that drives them; returns the HUD's canvas.</summary>
    private static GameObject GameUI(int level)
    {
        // Captured by the three buttons below and set only at the end, once every popup the
        // controller needs is built.
        GameController game = null;
        var canvas = Go("Canvas");
        var score = Label("Score", canvas);
        var coins = Label("Coins", canvas);
        var incre = Label("IncreScore", canvas).gameObject;
        incre.AddComponent<Animation>();
        incre.AddComponent<IncreScoreScript>();
        var headShot = Go("HeadShot", canvas);
        Add<HeadShotUI>(headShot, "_text", headShot.AddComponent<Text>());
        var touchScreen = Go("TouchScreen", canvas, false);
        var rewardEffect = Go("RewardEffect", canvas, false);
        rewardEffect.AddComponent<Animation>();
        Btn("BlackList", canvas, () => game.BlackList());
        Btn("RewardedWithVideo", canvas, () => game.RewardedWithVideo());
        Btn("RewardedCoins", canvas, () => game.RewardedCoins());

        var notification = Go("PopupNotification", canvas, false);
        // This controller is built before its close button, so Close is bound directly.
        var unlockNotice = Add<NotificationUnlockController>(notification, "_textDes", Label("Description", notification),
            "_textCondition", Label("Condition", notification), "_conditionFill", Img("ConditionFill", notification));
        Btn("CloseNotification", notification, unlockNotice.Close);

        var daily = Go("PopupDailyReward", canvas, false);
        var status = new GameObject[5];
        var fill = new GameObject[5];
        var items = new GameObject[5];
        for (int i = 0; i < items.Length; i++)
        {
            // Makes ItemCheckin 0 to ItemCheckin 4 labelled DAY 1 to DAY 5, with each status and
            // fill stored at the same index.
            items[i] = CheckinItem("ItemCheckin " + i, daily, i, out status[i], out fill[i]);
        }
        // Only the fifth day's item gets this extra image.
        Img("Image (1)", items[4]);
        // Built like the fifth day and labelled DAY 5, but its status and fill objects are
        // discarded and it starts hidden.
        var day5Coin = CheckinItem("Day5Coin", daily, 4, out _, out _);
        day5Coin.SetActive(false);
        var checkin = Add<DailyCheckinController>(daily, "_statusCheckin", status, "_fillFrame", fill, "_itemCheckin", items,
            "_day5Coin", day5Coin, "_gunAtlas", new SpriteAtlas());
        Btn("CloseDaily", daily, checkin.Close);

        var earn = Go("PopupEarnReward", canvas, false);
        // One atlas is shared by the outfit and gun reward items.
        var atlas = new SpriteAtlas();
        var rewardCoin = RewardItem("RewardCoin");
        Add<RewardCoinController>(rewardCoin, "_textAmount", Label("Amount", rewardCoin));
        var rewardOutfit = RewardItem("RewardOutfit");
        Add<RewardOutfitController>(rewardOutfit, "_body1", Img("Body1", rewardOutfit), "_body2", Img("Body2", rewardOutfit),
            "_nameOutfit", Label("Name", rewardOutfit), "_atlas", atlas);
        var rewardGun = RewardItem("RewardGun");
        Add<RewardGunController>(rewardGun, "_gun", Img("Gun", rewardGun), "_atlas", atlas);
        RewardBosslistController reward = null;
        var spinAgain = Btn("SpinAgain", earn, () => reward.SpinAgain());
        var noThank = Btn("NoThank", earn, () => reward.NoThank());
        // Both buttons start hidden.
        spinAgain.SetActive(false);
        noThank.SetActive(false);
        reward = Add<RewardBosslistController>(earn, "_container", Go("Container", earn), "_itemCoin", rewardCoin,
            "_itemOutfits", rewardOutfit, "_spinAgain", spinAgain, "_nothank", noThank, "_itemGun", rewardGun);

        var bossList = Go("PopupBossList", canvas, false);
        var itemBoss = Go("ItemBoss", _prefabs);
        Add<ItemBossListController>(itemBoss, "_name", Label("Name", itemBoss), "_body1", Img("Body1", itemBoss),
            "_body2", Img("Body2", itemBoss), "_statusDefeat", Img("Defeated", itemBoss), "_frame", Img("Frame", itemBoss),
            "_frameDefeat", Blank("FrameDefeat"), "_frameNoDefeat", Blank("FrameNoDefeat"));
        // The close and claim buttons are also given to the controller as _closeButton and
        // _clamButton.
        BossListController list = null;
        var close = Btn("CloseBlackList", bossList, () => list.CloseBlackList());
        var claim = Btn("ClaimReward", bossList, () => list.ClaimRewardBossList());
        list = Add<BossListController>(bossList, "_listBossObject", Go("ListBoss", bossList), "_itemBoss", itemBoss,
            "_atlasBoss", new SpriteAtlas(), "_closeButton", close, "_clamButton", claim,
            "_rewardNotPosible", Go("RewardNotPossible", bossList), "_blackLisText", Label("BlackListText", bossList),
            "_popupEarnRewardBosslist", earn);

        var continueUI = Go("PopupContinue", canvas, false);
        ContinueUI continueScript = null;
        var noContinue = Btn("NoContinue", continueUI, () => continueScript.NoContinue());
        Btn("Continue", continueUI, () => continueScript.ContinueGame());
        continueScript = Add<ContinueUI>(continueUI, "_noContinue", noContinue, "_timeCountdown", Label("TimeCountdown", continueUI).gameObject);

        var gameOver = Go("PopupGameOver", canvas, false);
        var gameOverScript = Add<GameOverUI>(gameOver, "_bestScore", Label("BestScore", gameOver).gameObject,
            "_level", Label("Level", gameOver, "LEVEL ").gameObject);
        Btn("Restart", gameOver, gameOverScript.Restart);

        // level becomes the controller's _level; Level1 passes 1.
        game = Add<GameController>(Go("GameController"), "_popupNotication", notification, "_popupDailyReward", daily,
            "_popupBossList", bossList, "_gameOverUI", gameOver, "_touchScreen", touchScreen, "_scoreUI", score,
            "_amountCoins", coins, "_increText", incre, "_continueUI", continueUI, "_rewardEffect", rewardEffect, "_level", level);
        return canvas;
    }

    /// <summary>
    /// Returns a Button item holding inactive "ImgCheckin i", FrameFill and Clock children and a
    /// label "DAY i+1", so index 0 reads "DAY 1".
    /// </summary>
    private static GameObject CheckinItem(string name, GameObject parent, int index, out GameObject status, out GameObject fill)
    {
        var item = Go(name, parent);
        item.AddComponent<Button>();
        status = Go("ImgCheckin " + index, item, false);
        fill = Go("FrameFill", item, false);
        Go("Clock", item, false);
        Label("TextSTT", item, "DAY " + (index + 1));
        return item;
    }

    /// <summary>
    /// A template under _prefabs with an Animation and an inactive Focus child.
    /// </summary>
    private static GameObject RewardItem(string name)
    {
        var item = Go(name, _prefabs);
        item.AddComponent<Animation>();
        Go("Focus", item, false);
        return item;
    }

    private static Transform Enermy(int index)
    {
        // Inactive at (2, index*2, 0): index 2 sits at y 4.
        var enermy = Go("Enermy" + index, null, false);
        enermy.transform.position = new Vector3(2, index * 2, 0);
        enermy.AddComponent<Rigidbody2D>();
        var body = Collider("EnermyBody", enermy);
        body.AddComponent<SpriteRenderer>();
        Add<EnermyController>(enermy, "_enermyAppearanceAnimation", enermy.AddComponent<Animation>(),
            "_enermyGun", EnermyGun(enermy, "EnermyGun"), "_head", Collider("EnermyHead", enermy), "_body", body,
            "_hitEffect", HitEffect(enermy), "_circleHitEffect", CircleHitEffect(enermy));
        return enermy.transform;
    }

    /// <summary>
    /// Each call makes its own EnermyBullet template under _prefabs and gives the gun a disabled
    /// PolygonCollider2D; returns the holder stored as _enermyGun.
    /// </summary>
    private static Transform EnermyGun(GameObject owner, string name)
    {
        var holder = Go(name, owner);
        holder.AddComponent<Rigidbody2D>();
        var gun = MakeGun(holder, "EnermyBullet", 1);
        gun.AddComponent<PolygonCollider2D>().enabled = false;
        Add<EnermyGunController>(holder, "_gun", gun.transform, "_shootAnim", holder.AddComponent<Animation>());
        return holder.transform;
    }

    /// <summary>
    /// Returns the Gun child; its bullet template is tagged Bullet, moves at 10 and deals a _damage
    /// of 10.
    /// </summary>
    private static GameObject MakeGun(GameObject holder, string bulletName, int bulletNum)
    {
        var gun = Go("Gun", holder);
        var fireEffect = Go("FireEffect", gun);
        fireEffect.AddComponent<Animation>();
        fireEffect.AddComponent<FireEffectScript>();
        var bullet = Go(bulletName, _prefabs, true, "Bullet");
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<CircleCollider2D>();
        Add<BulletController>(bullet, "BulletSpeed", 10f, "_damage", 10);
        Add<Gun>(gun, "_id", 1, "_name", "Pistol", "_bulletPrefab", bullet, "_bulletPositions", new[] { Go("BulletPosition", gun).transform },
            "_bulletNum", bulletNum, "_direction", Go("Direction", gun).transform, "_fireEffect", fireEffect, "_gunShotClip", Clip("GunShot"));
        return gun;
    }

    private static JumpPoint MakeJumpPoint(string name, string tag, bool active)
    {
        var point = Go(name, null, active, tag);
        // The trigger collider is what a "trigger" command on this object pairs with.
        point.AddComponent<BoxCollider2D>().isTrigger = true;
        var effect = Go("JumpEffect", point);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<AudioSource>().clip = Clip("Jump");
        return Add<JumpPoint>(point, "_jumpEffect", effect);
    }

    private static Transform HitEffect(GameObject owner)
    {
        var effect = Go("HitEffect", owner);
        effect.AddComponent<ParticleSystem>();
        Go("Particles", effect).AddComponent<ParticleSystem>();
        return effect.transform;
    }

    private static GameObject CircleHitEffect(GameObject owner)
    {
        var effect = Go("CircleHitEffect", owner, false);
        effect.AddComponent<Animation>();
        effect.AddComponent<SpriteRenderer>();
        effect.AddComponent<CircleHitEffectScript>();
        return effect;
    }

    private static GameObject Collider(string name, GameObject owner)
    {
        // The name doubles as the tag, so "BossHead" is both named and tagged BossHead.
        var part = Go(name, owner, true, name);
        part.AddComponent<BoxCollider2D>();
        return part;
    }

    // What the engine's scene loading does: objects, components and serialized field values.

    private static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        // An object set active under an inactive parent stays inactive in the hierarchy.
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds the component and fills its serialized fields, given as name and value pairs.</summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // Walks the pairs two at a time; an odd count throws at fields[i + 1], and a name with no
        // field on T makes GetField return null, so SetValue throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Only fields declared on T itself are found, not private fields of its base classes.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        }
        return component;
    }

    private static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Img(string name, GameObject parent) => Go(name, parent).AddComponent<Image>();

    private static GameObject Btn(string name, GameObject parent, UnityAction onClick)
    {
        var button = Go(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button.gameObject;
    }

    /// <summary>
    /// Blank sprites carry only a name.
    /// </summary>
    private static Sprite Blank(string name) => new Sprite { name = name };

    private static Sprite[] Sprites(string name) => new[] { Blank(name + "Beam"), Blank(name + "Lamp") };

    private static AudioClip Clip(string name) => new AudioClip { name = name };
}
