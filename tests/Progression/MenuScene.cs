/*
 * Builds a menu scene for the progression tests out of plain GameObjects. Build creates a managers
 * object with the currency banks, ship and drill stats, the challenge manager and the reward
 * manager. It also creates a menu with hangar, drill and mission panels, and keeps every wired
 * button and text in public fields so tests can click and read them. Both roots start inactive, so
 * Unity runs no Awake or OnEnable on their components yet. A test calls Build, adds its own parts
 * with Mission or Achievement, then calls Activate, and may call Quit to destroy both roots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The host's part for the game's menu: the managers object (banks, ship and drill stats, the daily missions
/// with their manager on the same object, as in the game's scene) and the hangar, drill and mission panels,
/// built inactive with their inspector fields; the test adds its missions, then calls Activate.
/// </summary>
public class MenuScene
{
    /// <summary>
    /// Build and its two helpers fill these references, so tests reach each button, text and
    /// component directly instead of searching the hierarchy.
    /// </summary>
    public GameObject managers, menu, overheat, maxHealth;
    public planeStats plane;
    public planeStatsButtons ship;
    public DrillStats drill;
    public DrillStatsButtons drillButtons;
    public DrillManager drillManager;
    public ChallengeManager challenges;
    public challenge_RevenueManager revenue;
    public MissionPanelInstance missionPanel;
    public Button healthButton, planeLevelButton, headButton, relocateButton, claimButton;
    public Text healthValue, healthCost, planeLevelCost, planeName, headValue, relocateTarget, missionName, missionValue, shownMission, shownValue;
    public PlanePositionMarker marker;
    public SpawnDrillEnvironment environment;
    public SpawnDrillUpgradeElement headSpot;
    public Transform drillModel;

    /// <summary>
    /// Passing false to SetParent keeps the new child's local position, rotation and scale at their
    /// defaults rather than preserving a world position.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Each component goes on its own named child, so several components of one type, such as the
    /// many Text fields, never share an object.
    /// </summary>
    public static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    /// <summary>
    /// The listener is subscribed at build time, so invoking onClick from a test runs the given
    /// handler directly.
    /// </summary>
    static Button Clicks(GameObject parent, string name, UnityEngine.Events.UnityAction click)
    {
        Button b = Add<Button>(parent, name);
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// The PlaneConfiguration's planeName is the prefab name, so each ship model carries its own
    /// name.
    /// </summary>
    static GameObject Model(string name)
    {
        GameObject p = Loop.Prefab(name);
        p.AddComponent<PlaneConfiguration>().planeName = name;
        return p;
    }

    public static MenuScene Build()
    {
        var s = new MenuScene();
        // The MainCamera tag is what Unity's Camera.main looks for.
        new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
        // One pilot prefab serves as both the current character and the whole list that the stats
        // components receive.
        GameObject pilot = Loop.Prefab("Pilot");
        pilot.AddComponent<CharacterConfig>().characterName = "Pilot";

        s.managers = new GameObject("Managers");
        // The root is deactivated before any component is added, so nothing starts until Activate,
        // by which time every field below is filled.
        s.managers.SetActive(false);
        s.managers.AddComponent<CoinBank>();
        s.managers.AddComponent<KeyBank>();
        s.managers.AddComponent<EnergyCoreBank>();
        s.managers.AddComponent<df>();
        s.managers.AddComponent<GameLevelManager>();
        characterList characters = s.managers.AddComponent<characterList>();
        characters.actualElement = pilot;
        characters.players = new[] { pilot };

        s.plane = s.managers.AddComponent<planeStats>();
        s.plane.cl = characters;
        // The eight parameters and the names array are matched by index, and each one gets the
        // same base value and cost settings.
        planeStats.planeParameters[] ps = { s.plane.planeHealth, s.plane.weaponDamage, s.plane.weaponFireRate, s.plane.critChance,
            s.plane.critDamageMultiplier, s.plane.planeMass, s.plane.powerupDuration, s.plane.moneyMultiplier };
        string[] names = { "health", "damage", "fireRate", "crit", "critDamage", "mass", "powerupTime", "money" };
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].name = names[i];
            ps[i].baseValue = 10;
            ps[i].baseValueFactorAddPerLevel = 1.5;   // +5 a sublevel
            ps[i].baseUpgradeCost = 10;
            ps[i].UpgradeCostIncreaseFactor = 1;
        }
        // Only health differs. P5 starts with 300 coins and expects none left after two health
        // upgrades, so these two values set that total.
        s.plane.planeHealth.baseUpgradeCost = 100;
        s.plane.planeHealth.UpgradeCostIncreaseFactor = 2;

        s.drill = s.managers.AddComponent<DrillStats>();
        s.drill.cl = characters;
        // Parameters, names and base values are three parallel arrays of six. Gearing starts at
        // 0.3, while drillAutomatic and sensors start at 0.
        DrillStats.drillParameters[] ds = { s.drill.drillHead, s.drill.drillAutomatic, s.drill.warehouse, s.drill.motor, s.drill.gearing, s.drill.sensors };
        string[] drillNames = { "drillHead", "drillAutomatic", "warehouse", "motor", "gearing", "sensors" };
        double[] drillBase = { 50, 0, 1000, 5000, 0.3, 0 };
        for (int i = 0; i < ds.Length; i++)
        {
            ds[i].name = drillNames[i];
            ds[i].baseValue = drillBase[i];
            ds[i].baseValueFactorAddPerLevel = 1.5;
            ds[i].baseUpgradeCost = 100;
            ds[i].UpgradeCostIncreaseFactor = 2;
        }
        s.drill.drillHead.drillLevelBasedBaseValueIncreaseFactor = 2;   // 100 at location 1, 200 at location 2
        s.drill.gearing.baseValueFactorAddPerLevel = 1;

        // The collectors and the challenge manager share the managers object. The mission panel
        // below reuses the manager's name and value Text objects.
        s.managers.AddComponent<Mission_UpgradeValue_Collector>();
        s.managers.AddComponent<Mission_MaxValue_Collector>();
        s.challenges = s.managers.AddComponent<ChallengeManager>();
        s.missionName = Add<Text>(s.managers, "MissionName");
        s.missionValue = Add<Text>(s.managers, "MissionValue");
        s.challenges._challengeProgressTexts.challengeNameText = s.missionName;
        s.challenges._challengeProgressTexts.challengeProgressValue = s.missionValue;
        s.challenges.challengePercentage_Slider = Add<Slider>(s.managers, "MissionBar");
        s.revenue = s.managers.AddComponent<challenge_RevenueManager>();
        // With a single reward entry, a completed mission can only roll money, which P5 checks in
        // the coin bank.
        s.revenue.rewards = new[] { new challenge_RevenueManager.reward { type = challenge_RevenueManager.rewardTyp.money } };

        s.menu = new GameObject("Menu");
        s.menu.SetActive(false);
        s.BuildHangar();
        s.BuildDrill();

        GameObject panel = Child(s.menu, "MissionPanel");
        s.missionPanel = panel.AddComponent<MissionPanelInstance>();
        s.missionPanel.revenueImage = Add<Image>(panel, "RewardImage");
        s.missionPanel.revenuValue = Add<Text>(panel, "RewardValue");
        // The claim button calls the panel's reward method, and its GameObject is also the panel's
        // mission-completed object.
        s.claimButton = Clicks(panel, "Claim", s.missionPanel.reward);
        s.missionPanel.missionCompletetObject = s.claimButton.gameObject;
        // The Set components get the challenge manager's own texts, and the Get components get the
        // separate shownMission and shownValue texts. The tests read the mission name and progress
        // on both sides.
        panel.AddComponent<SetActualMissionText>().txt = s.missionName;
        s.shownMission = Add<Text>(panel, "ShownMission");
        panel.AddComponent<GetActualMissionText>().txt = s.shownMission;
        panel.AddComponent<SetActualMissionValue>().txt = s.missionValue;
        s.shownValue = Add<Text>(panel, "ShownValue");
        panel.AddComponent<GetActualMissionValue>().txt = s.shownValue;
        return s;
    }

    void BuildHangar()
    {
        GameObject hangar = Child(menu, "Hangar");
        ship = hangar.AddComponent<planeStatsButtons>();
        ship.noMessages = true;
        // Health is the only plane parameter given a button, a max marker, value and cost texts
        // and a sublevel bar. The other seven have no UI here.
        healthButton = Clicks(hangar, "HealthUpgrade", ship.UI_increasePlaneHealth);
        ship.planeHealth.upgradebutton = healthButton;
        maxHealth = Child(hangar, "HealthMaxed");
        ship.planeHealth.maxUpgradeReached = maxHealth;
        ship.planeHealth.actualValue.ValueField = healthValue = Add<Text>(hangar, "HealthValue");
        ship.planeHealth.upgradecostValue.ValueField = healthCost = Add<Text>(hangar, "HealthCost");
        ship.planeHealth.sublevelScrollbar = Add<Scrollbar>(hangar, "HealthBar");
        planeLevelButton = Clicks(hangar, "PlaneUpgrade", ship.UI_increasePlaneLevel);
        ship.UpgradePlaneButton = planeLevelButton;
        ship.upgradecPlaneLevelCostValue.ValueField = planeLevelCost = Add<Text>(hangar, "PlaneCost");
        ship.actualPlaneLevelProgressValue.ValueField = Add<Text>(hangar, "PlaneProgress");
        ship.actualPlaneLevelValue.ValueField = Add<Text>(hangar, "PlaneLevel");

        // The two ship models sit in the same hangar as the marker, whose allowRespawn is on and
        // whose name field is the planeName text.
        hangar.AddComponent<PlaneList>().planes = new[] { Model("Ship1"), Model("Ship2") };
        marker = Add<PlanePositionMarker>(hangar, "ShipSpot");
        marker.allowRespawn = true;
        marker.planeNameValue = planeName = Add<Text>(hangar, "ShipName");
    }

    void BuildDrill()
    {
        // Each slider, image, text, sound and effect of DrillManager is a child of the Drill
        // object. After them come the drill buttons, head models, environments and the rotating
        // model.
        GameObject d = Child(menu, "Drill");
        drillManager = d.AddComponent<DrillManager>();
        DrillManager m = drillManager;
        m.storageTimer = d.AddComponent<OutOfGameTimer>();
        m.tapBarSlider = Add<Slider>(d, "TapBar");
        m.progressSlider = Add<Slider>(d, "Progress");
        m.optRangeScrollbar = Add<Scrollbar>(d, "OptimalRange");
        m.storageFullValueSlider = Add<Slider>(d, "Storage");
        m.storageColorImage = Add<Image>(d, "StorageColor");
        m.drillBackgroundImage = Add<Image>(d, "DrillBackground");
        m.progressImagaColorOpt = Add<Image>(d, "ProgressColor");
        m.storageFullValue = Add<Text>(d, "StoragePercent");
        m.storageText = Add<Text>(d, "StorageMoney");
        m.drillRewardValue = Add<Text>(d, "DrillReward");
        m.drillSpeedValue = Add<Text>(d, "DrillSpeed");
        m.drillSound = Add<AudioSource>(d, "DrillSound");
        m.overheatFX = Add<ParticleSystem>(d, "OverheatFx");
        // The overheat object starts inactive, and the overheat field lets tests watch it.
        overheat = Child(d, "Overheat");
        overheat.SetActive(false);
        m.overHeatObject = overheat;
        m.__tapBarSlider_T = Add<RectTransform>(d, "TapBarRect");
        m.__optRangeScrollbar_T = Add<RectTransform>(d, "RangeRect");
        m.CompatTextSpawnPosition = Child(d, "CombatTextSpot").transform;
        // The Text and Animator are placed on the combat-text prefab object itself.
        GameObject combat = Loop.Prefab("CombatText");
        combat.AddComponent<Text>();
        combat.AddComponent<Animator>();
        m.CombatTextPrefab = combat;
        m.optRangeMoveFrequency = 0.2f;   // the optimal zone drifts slowly, 0.65 to 0.85
        m.optRangeMoveRange = 0.1f;
        // This uses ship from BuildHangar, which is why Build calls BuildHangar before BuildDrill;
        // in the other order psb would be null.
        m.psb = ship;

        // The manager and the tests share one DrillStatsButtons. Only the drill head gets an
        // upgrade button and value text, and the relocate button calls
        // UI_increaseDrillEnvironmentLevel.
        drillButtons = d.AddComponent<DrillStatsButtons>();
        m.dsb = drillButtons;
        drillButtons.noMessages = true;
        headButton = Clicks(d, "HeadUpgrade", drillButtons.UI_increaseDrillHead);
        drillButtons.drillHead.upgradebutton = headButton;
        drillButtons.drillHead.actualValue.ValueField = headValue = Add<Text>(d, "HeadValue");
        drillButtons.relocateProgress = Add<Scrollbar>(d, "RelocateBar");
        drillButtons.relocateTargetValue = relocateTarget = Add<Text>(d, "RelocateTarget");
        relocateButton = Clicks(d, "Relocate", drillButtons.UI_increaseDrillEnvironmentLevel);
        drillButtons.UpgradeDrillEnvironmentButton = relocateButton;

        DrillStatsUpgradeObjects parts = d.AddComponent<DrillStatsUpgradeObjects>();
        parts.DrillHeads = new[] { Loop.Prefab("Head0"), Loop.Prefab("Head1") };
        parts.spawnDrillHead = headSpot = Add<SpawnDrillUpgradeElement>(d, "HeadSpot");

        environment = Add<SpawnDrillEnvironment>(d, "Environment");
        environment.levelImage = Add<Image>(d, "NextPlace");
        environment.mainLight = Add<Light>(d, "Sun");
        // The environments are desert then ice. Only the ice entry sets lightColor, so the desert
        // one keeps the Color default.
        environment.DrillEnvironments = new[] {
            new SpawnDrillEnvironment.environment { prefab = Loop.Prefab("Desert"), preview = new Sprite { name = "DesertPreview" }, fogColor = new Color(1f, 0.9f, 0.5f, 1f) },
            new SpawnDrillEnvironment.environment { prefab = Loop.Prefab("Ice"), preview = new Sprite { name = "IcePreview" }, fogColor = new Color(0.6f, 0.9f, 1f, 1f), lightColor = new Color(0.5f, 0.6f, 1f, 1f) } };

        drillModel = Child(d, "DrillModel").transform;
        d.AddComponent<rotateSpeedDependant>().target = drillModel;
    }

    /// <summary>A daily mission on the managers object (before Activate), with its description text.</summary>
    public T Mission<T>(float numberToReach) where T : challengeImplementation
    {
        // The managers object must still be inactive, so the mission starts with numberToReach and
        // its text already set. The text is the type name, which P5 reads back as the mission
        // name, and a target of 2 shows as 0/2.
        T mission = managers.AddComponent<T>();
        mission._cState.numberToReach = numberToReach;
        mission.translatedBaseText = Add<Text>(managers, typeof(T).Name + "Text");
        mission.translatedBaseText.text = typeof(T).Name;
        return mission;
    }

    /// <summary>An achievement panel under the menu (before Activate): its texts, bars and claim button.</summary>
    public T Achievement<T>(int[] targets, int[] rewards) where T : ingameAchievement
    {
        // The stage count comes from targets, so targets and rewards belong together by index, for
        // example three targets with three rewards. The claim object starts inactive, and its
        // Button calls claim on a component whose achievement is this one.
        GameObject panel = Child(menu, typeof(T).Name);
        T a = panel.AddComponent<T>();
        a.achievementStages = targets.Length;
        a.achievementStageTargetValues = targets;
        a.achievementRewardValues = rewards;
        a.achievementProgressText = Add<Text>(panel, "Progress");
        a.achivementNameText = Add<Text>(panel, "Name");
        a.nextTargetText = Add<Text>(panel, "NextTarget");
        a.rewardButtonRewardValue = Add<Text>(panel, "Reward");
        a.achivementSlider = Add<Slider>(panel, "Stages");
        a.achievementScrollbar = Add<Scrollbar>(panel, "ProgressBar");
        claimAchievementReward claim = Add<claimAchievementReward>(panel, "Claim");
        claim.achievement = a;
        Button button = claim.gameObject.AddComponent<Button>();
        button.onClick.AddListener(claim.claim);
        claim.gameObject.SetActive(false);
        a.collectAchievementReward = button;
        return a;
    }

    public void Activate()
    {
        // Managers are enabled before the menu, so their Awake and OnEnable run first.
        // Loop.Frames(2) then runs before the test goes on.
        managers.SetActive(true);
        menu.SetActive(true);
        Loop.Frames(2);
    }

    /// <summary>The game is closed: the engine destroys its objects (OnDestroy saves what some keep until then).</summary>
    public void Quit()
    {
        // Unity defers Object.Destroy to the end of the frame, so Loop.Frames(1) follows to let
        // both roots actually go before the caller continues.
        Object.Destroy(managers);
        Object.Destroy(menu);
        Loop.Frames(1);
    }
}
