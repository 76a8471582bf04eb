// The example host's scenes and prefabs, built in code as the editor's scene files would hold
// them: the Boot scene, the RootInst prefab in Resources with the TITLE and HOME roots, the
// GameUserCentre prefab, and the Game scene with its enemy and item prefabs. Clips, sounds and
// the header and footer are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using Animancer;
using PelbeVik;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Built once in Register and reused by GameScene each time the Game scene is built.
    /// </summary>
    private static GameObject enemyPrefab, itemPrefab;

    /// <summary>Adds the prefabs to Resources and the two scene builders to SceneManager.</summary>
    public static void Register()
    {
        var rootInst = Engine.MakePrefab("RootInst");
        var gameUser = Engine.MakePrefab("GameUserCentre");
        var user = gameUser.AddComponent<GameUserCentre>();
        gameUser.AddComponent<GameUserCentreLifetimeScope>().Set("_inst", user);
        // RootInst's _gamePrefab holds the GameUserCentre component, not its GameObject.
        rootInst.AddComponent<RootInst>().Set("_gamePrefab", user);

        // Maps each root key to the BaseRoot prefab that ViewController builds for that screen.
        var config = ScriptableObject.CreateInstance<ViewRootConfig>();
        config.settings = new List<ViewRootConfig.Setting> {
            new ViewRootConfig.Setting { key = SceneConst.RootName.TITLE, prefab = TitleRoot() },
            new ViewRootConfig.Setting { key = SceneConst.RootName.HOME, prefab = HomeRoot() },
        };
        var viewController = Child(rootInst, "ViewController");
        // Set returns its target, so the calls chain on the same component.
        viewController.AddComponent<ViewController>().Set("rootConfig", config).Set("_rootBase", viewController.transform);
        var loading = Child(rootInst, "LoadingView");
        var panel = Child(loading, "Panel");
        // Inactive at first, so Show reports the loading panel as hidden until showLoading runs.
        panel.SetActive(false);
        loading.AddComponent<LoadingView>().Set("_panel", panel);
        Engine.AddResource("RootInst", rootInst);
        Engine.AddResource("Header", Engine.MakePrefab("Header"));
        Engine.AddResource("Footer", Engine.MakePrefab("Footer"));

        enemyPrefab = EnemyPrefab();
        itemPrefab = ItemPrefab();
        // The Boot scene holds only a "main" object. The Game scene is rebuilt by GameScene on
        // every load.
        Engine.AddScene("Scenes/Boot", () => new GameObject("main").AddComponent<main>());
        Engine.AddScene("Scenes/Game", GameScene);
    }

    private static BaseRoot TitleRoot()
    {
        var root = Engine.MakePrefab("TitleRoot");
        var view = Child(root, "TitleView");
        // This is the button that the host's click command presses.
        view.AddComponent<TitleView>().Set("_btnScreen", Child(view, "BtnScreen").AddComponent<Button>());
        var baseRoot = root.AddComponent<BaseRoot>();
        baseRoot.windows = new BaseWindow[] { view.GetComponent<TitleView>() };
        return baseRoot;
    }

    private static BaseRoot HomeRoot()
    {
        var root = Engine.MakePrefab("HomeRoot");
        var view = Child(root, "HomeView");
        var home = view.AddComponent<HomeView>();
        var timer = Child(view, "TimeCounter");
        // Placed at local x 1000, where the host's Show counts it as hidden.
        var ready = Child(view, "Ready", 1000);
        var gameOver = Child(view, "GameOver");
        var itemTips = Text(view, "TxtItemTips");
        var enemyTips = Text(view, "TxtEnemyTips");
        enemyTips.text = "敵なし";
        // The tips and the game-over panel start inactive, so Show prints them as hidden.
        itemTips.gameObject.SetActive(false);
        enemyTips.gameObject.SetActive(false);
        gameOver.SetActive(false);
        // The time text belongs to the TimeCounter component, not to HomeView. Show reaches it
        // through _timeCounter.
        home.Set("_timeCounter", timer.AddComponent<TimeCounter>().Set("_txtTime", timer.AddComponent<TextMeshProUGUI>()))
            .Set("_txtScore", Text(view, "TxtScore")).Set("_txtLevel", Text(view, "TxtLevel")).Set("_txtStatus", Text(view, "TxtStatus"))
            .Set("_objReady", ready).Set("_txtItemTips", itemTips).Set("_txtEnemyTips", enemyTips)
            .Set("_hpObjs", new[] { Child(view, "Hp1"), Child(view, "Hp2"), Child(view, "Hp3") })
            .Set("_gameOverUi", gameOver).Set("_txtGoScore", Text(gameOver, "TxtGoScore")).Set("_txtBestScore", Text(gameOver, "TxtBestScore"))
            .Set("_btnReset", Child(gameOver, "BtnReset").AddComponent<Button>()).Set("_btnReturn", Child(gameOver, "BtnReturn").AddComponent<Button>());
        view.AddComponent<HomeLifetimeScope>().Set("_view", home);
        // Each panel gets its own lifetime scope holding the view that the scope injects.
        gameOver.AddComponent<GameOverLifetimeScope>().Set("_view", gameOver.AddComponent<GameOverView>());
        var baseRoot = root.AddComponent<BaseRoot>();
        baseRoot.windows = new BaseWindow[] { home };
        return baseRoot;
    }

    private static GameObject EnemyPrefab()
    {
        var enemy = Engine.MakePrefab("Enemy");
        var animancer = enemy.AddComponent<AnimancerComponent>();
        var behavior = enemy.AddComponent<EnemyBehavior>().Set("_Animancer", animancer).Set("_Idle", Clip("Idle", 1)).Set("_Move", Clip("Move", 1))
            .Set("_Attack", Clip("Attack", 0.8f)).Set("_Hit", Clip("Hit", 0.3f)).Set("_Dead", Clip("Dead", 1));
        // Two hit points. DeEnemyController gives this maximum as experience when the enemy dies,
        // so each kill is worth 2.
        var damageable = enemy.AddComponent<DeDamageable>().Set("_maxHitPoints", 2);
        enemy.AddComponent<DeEnemyController>().Set("_behavior", behavior).Set("_damageable", damageable).Set("_speed", 1.5f);
        enemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        return enemy;
    }

    private static GameObject ItemPrefab()
    {
        var item = Engine.MakePrefab("Item");
        item.layer = LayerMask.NameToLayer("Item");
        var coin = item.AddComponent<ItemBase>();
        (coin.coinRecory, coin.coinTime) = (Child(item, "CoinRecory"), Child(item, "CoinTime"));
        var box = item.AddComponent<BoxCollider>();
        (box.isTrigger, box.size) = (true, new Vector3(1, 2, 1));
        return item;
    }

    /// <summary>
    /// The character starts between the enemy area (x from -15 to -5, the brain at x = -10) and the
    /// item area (x from 5 to 15, where the coins appear).
    /// </summary>
    private static void GameScene()
    {
        new GameObject("GameScene").AddComponent<GameScene>()
            .Set("headerPre", new AssetReferenceGameObject("Header")).Set("footerPre", new AssetReferenceGameObject("Footer"));
        Place("Main Camera", 0, 10, -10).AddComponent<Camera>();
        new GameObject("TimeManager").AddComponent<TimeManager>();
        var sounder = new GameObject("EasySounder");
        sounder.AddComponent<EasySounder>().Set("_audioSource", sounder.AddComponent<AudioSource>()).Set("_coinClip", new AudioClip { name = "coin" });
        // The enemies walk to this point at x = -10 and attack it once they are within their
        // attack range.
        Place("BrainCentre", -10, 0, 0).AddComponent<BrainCentre>();
        Area("EnemyArea", -10);
        Area("ItemArea", 10);

        var enemyField = Place("EnemyField", 0, 0, 0);
        var enemies = new GameObject("EnemyBuilder").AddComponent<EnemyBuilder>();
        (enemies.Prefab, enemies.ActiveField, enemies.randomRadius) = (enemyPrefab.GetComponent<DeEnemyController>(), enemyField, 1);
        (enemies.ShootStartTime, enemies.ShootCdTime, enemies.ShootWaveCDTime) = (2, 0.3f, 3);
        // Both points are 6 units from the brain. An enemy starting exactly there at speed 1.5
        // reaches the 1.5 attack range after (6 − 1.5) / 1.5 = 3 seconds.
        enemies.BornPoints = new List<GameObject> { Place("BornPoint1", -10, 0, 6), Place("BornPoint2", -10, 0, -6) };

        var items = new GameObject("ItemBuilder").AddComponent<ItemBuilder>();
        (items.Prefab, items.ActiveField, items.firstBuild, items.randomRadius) = (itemPrefab.GetComponent<ItemBase>(), Place("ItemField", 10, -3, 0), 2, 2);
        (items.ShootStartTime, items.ShootCdTime, items.ShootWaveCDTime, items.ShootTimesOneWave, items.MaxEnemyCount) = (3, 0.5f, 4, 2, 3);

        var character = Place("Character", 0, 0, 0);
        var unit = character.AddComponent<DeDamageable>();
        character.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // The weapon sits 1.5 units ahead of the character, and its 3 × 2 × 3 trigger box is the
        // attack's reach.
        var weapon = Child(character, "Weapon", 0, 0, 1.5f);
        var hit = weapon.AddComponent<BoxCollider>();
        (hit.isTrigger, hit.size) = (true, new Vector3(3, 2, 3));
        var melee = weapon.AddComponent<MeleeWeapon>().Set("_effect", Child(weapon, "Effect")).Set("m_OwnerUnit", unit).Set("m_hitCol", hit);
        // Kept inactive until AttackState turns it on for the length of the attack clip.
        weapon.SetActive(false);
        var self = character.AddComponent<Character>();
        var locomotion = State<LocomotionState>(character, self);
        var jump = State<AirborneState>(character, self);
        var attack = State<AttackState>(character, self).Set("_Clip", Clip("Attack", 0.4f)).Set("_Weapon", melee);
        self.Set("_Animancer", character.AddComponent<AnimancerComponent>()).Set("_Movement", character.AddComponent<CharacterMovement>())
            .Set("Unit", unit).Set("nowMeleeWeapon", melee);
        // Locomotion is both the default state and the Locomotion reference.
        self.StateMachine.Set("_DefaultState", locomotion).Set("_Locomotion", locomotion);
        var input = character.AddComponent<CharacterInput>();
        character.AddComponent<PlayerInput>();
        character.AddComponent<GameKitCharacterBrain>().Set("_Character", self).Set("_Jump", jump).Set("_Attack", attack).Set("_input", input);
    }

    private static T State<T>(GameObject character, Character self) where T : CharacterState
    {
        var state = character.AddComponent<T>().Set("_Character", self);
        // Disabled so its Update, which moves the character, does not run until the state machine
        // enters it.
        state.enabled = false;
        return state;
    }

    private static void Area(string layer, float x)
    {
        var area = Place(layer, x, 0, 0);
        // The GameObject's name doubles as the layer name, so each area must have a layer of the
        // same name.
        area.layer = LayerMask.NameToLayer(layer);
        var box = area.AddComponent<BoxCollider>();
        (box.isTrigger, box.size) = (true, new Vector3(10, 4, 10));
    }

    private static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

    private static TextMeshProUGUI Text(GameObject parent, string name) => Child(parent, name).AddComponent<TextMeshProUGUI>();

    private static GameObject Place(string name, float x, float y, float z)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    private static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the coordinates below are relative to the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>Sets a serialized field, as a scene file does, whatever its visibility.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        FieldOf(target.GetType(), field).SetValue(target, value);
        return target;
    }

    /// <summary>
    /// The cast throws InvalidCastException when T is not the field's type.
    /// </summary>
    public static T Get<T>(this object target, string field) => (T)FieldOf(target.GetType(), field).GetValue(target);

    private static FieldInfo FieldOf(Type type, string name)
    {
        // DeclaredOnly stops GetField from finding private fields declared on base types, so the
        // loop walks up the chain. For example, _Character is found on CharacterState when the
        // target is a LocomotionState.
        for (var t = type; t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f;
        // Thrown when no type in the chain declares the field, so a misspelt name fails at once.
        throw new MissingFieldException(type.Name, name);
    }
}
