/*
 * Builds two pilot scenes for the progression tests. Pilots makes four pilot prefabs with rarity,
 * unlock state, lottery flag and stat modifiers. Menu.Build wires them into a character list, a
 * carousel with selector, swipe and lottery components, and the buttons the tests press.
 * Hangar.Build sets up boosters, ship and drill stats with simple numbers, and a seat that spawns
 * the current pilot. Both builders wire their objects while inactive and activate them before
 * returning, and each call to Pilots makes new prefabs, so menu and hangar never share pilot
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>The host's part for the pilot screens: pilot prefabs, the rarity and ability panels, the carousel
/// menu (PlayerSelector, massSwipe, lotterieManager) and the hangar that spawns the chosen pilot.</summary>
public static class PilotScenes
{
    /// <summary>Rookie (unlocked from the start), Hunter (seldom), Ace (shot damage +3, drill head +2) and
    /// Ghost (epic, not winnable by lottery).</summary>
    public static GameObject[] Pilots()
    {
        // Order matters. Index 0, Rookie, is the current pilot in both builders, and the carousel
        // tests step right from Rookie through Hunter and Ace to Ghost.
        return new[] {
            Pilot("Rookie", CharacterConfig.charType.normal, true, true),
            Pilot("Hunter", CharacterConfig.charType.seldom, false, true, (CharacterConfig.modifier.critChance, 2)),
            Pilot("Ace", CharacterConfig.charType.normal, false, true,
                (CharacterConfig.modifier.shotDmg, 3), (CharacterConfig.modifier.drillHead, 2)),
            Pilot("Ghost", CharacterConfig.charType.epic, false, false) };
    }

    /// <summary>
    /// Each extras tuple becomes one CharacterConfig modification; with none passed, extras is an
    /// empty array.
    /// </summary>
    static GameObject Pilot(string name, CharacterConfig.charType type, bool unlocked, bool winnable,
        params (CharacterConfig.modifier m, int v)[] extras)
    {
        GameObject p = Loop.Prefab(name);
        var cc = p.AddComponent<CharacterConfig>();
        cc.characterName = name;
        cc.type = type;
        cc.isUnlocked = unlocked;
        cc.lotterieWinnable = winnable;
        cc.extras = System.Array.ConvertAll(extras, e => new CharacterConfig.valueModification { modification = e.m, value = e.v });
        return p;
    }

    /// <summary>
    /// The Text sits on a new root-level object, not under any scene object.
    /// </summary>
    public static Text Text(string name, string text = "")
    {
        var t = new GameObject(name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each rarity gets a star object and a label. RarityValue starts empty, and the swipe test
    /// expects SELDOM in it once Hunter is shown.
    /// </summary>
    public static ShowRarity Rarity(GameObject on)
    {
        var sr = on.AddComponent<ShowRarity>();
        sr.starCommon = new GameObject("StarCommon");
        sr.starSeldom = new GameObject("StarSeldom");
        sr.starEpic = new GameObject("StarEpic");
        sr.starLegendary = new GameObject("StarLegendary");
        sr.CommonText = Text("Common", "COMMON");
        sr.SeldomText = Text("Seldom", "SELDOM");
        sr.EpicText = Text("Epic", "EPIC");
        sr.LegendaryText = Text("Legendary", "LEGENDARY");
        sr.RarityValue = Text("RarityValue");
        return sr;
    }

    public static AbilityImages Abilities(GameObject on)
    {
        var ai = on.AddComponent<AbilityImages>();
        // Only shotDmg and critChance have an info entry, and there are two display slots. P9
        // expects Ace's damage bonus in slot 0 as +3 DAMAGE.
        ai.abilityInfos = new[] {
            new AbilityImages.abilityInfo { typ = CharacterConfig.modifier.shotDmg, Text = "DAMAGE" },
            new AbilityImages.abilityInfo { typ = CharacterConfig.modifier.critChance, Text = "CRIT" } };
        ai.abilityDisplays = new AbilityImages.abilityDisplay[2];
        for (int i = 0; i < 2; i++)
            ai.abilityDisplays[i] = new AbilityImages.abilityDisplay { abilityText = Text("Ability" + i), abilityImage = new GameObject("AbilityImage" + i).AddComponent<Image>() };
        return ai;
    }

    static Button Button(string name)
    {
        return new GameObject(name).AddComponent<Button>();
    }

    /// <summary>The pilot menu: a carousel of every pilot with the coin lottery beside it.</summary>
    public class Menu
    {
        public GameObject managers;
        public characterList cl;
        public playerCryptoManager pcm;
        public PlayerSelector ps;
        public massSwipe ms;
        public lotterieManager lm;
        public Button left, right, play, lotteryButton, upgradeButton;
        public GameObject shopPanel, failCanvas;

        public static Menu Build()
        {
            var m = new Menu();
            // Managers and carousel stay inactive while their fields are set. They are activated
            // at the end, managers first, so the scene is live when Build returns.
            m.managers = new GameObject("Managers");
            m.managers.SetActive(false);
            m.managers.AddComponent<CoinBank>();
            m.managers.AddComponent<df>().units = new[] { "K", "M", "B" };
            m.pcm = m.managers.AddComponent<playerCryptoManager>();
            m.cl = m.managers.AddComponent<characterList>();
            m.cl.players = Pilots();
            m.cl.actualElement = m.cl.players[0];

            var carousel = new GameObject("Carousel");
            carousel.SetActive(false);
            m.ps = carousel.AddComponent<PlayerSelector>();
            m.ms = carousel.AddComponent<massSwipe>();
            m.lm = carousel.AddComponent<lotterieManager>();
            m.ps.selectionCenter = new GameObject("SelectionCenter").transform;
            m.ps.nextElementCenter = new GameObject("NextCenter").transform;
            m.ps.nextElementCenter.position = new Vector3(3f, 0f, 0f);
            m.ps.cl = m.cl;
            m.ps.pcm = m.pcm;
            m.ps.ms = m.ms;
            m.ps.ai = Abilities(carousel);
            m.ps.sr = Rarity(carousel);
            m.ps.characterNameValue = Text("PilotName");
            m.play = Button("Play");
            m.left = Button("Left");
            m.right = Button("Right");
            m.ps.playButton = m.play;
            m.ps.toLeftButton = m.left;
            m.ps.toRightButton = m.right;
            // Left and right call the selector's ToCenter methods with 0.5f. P9 shows a right
            // press skipping locked Hunter and landing on Ace.
            m.left.onClick.AddListener(() => m.ps.setLeftUnlockedToCenter(0.5f));
            m.right.onClick.AddListener(() => m.ps.setRightUnlockedToCenter(0.5f));
            m.play.onClick.AddListener(m.ps.setActualGameCharacter);

            m.ms.ps = m.ps;
            m.ms.lm = m.lm;
            m.ms.lotterieRange = 100f;
            m.ms.lotterieBrake = 5f;

            m.lotteryButton = Button("Lottery");
            m.lotteryButton.onClick.AddListener(m.lm.startLotterie);
            m.upgradeButton = Button("Upgrades");
            m.shopPanel = new GameObject("Shop");
            m.failCanvas = new GameObject("Fail");
            m.failCanvas.SetActive(false);
            m.lm.startLotterieButton = m.lotteryButton;
            m.lm.coinValue = Text("LotteryCoins");
            m.lm.ps = m.ps;
            // P8 checks that the upgrade button and shop panel are off while a lottery spins and
            // back afterwards. The fail canvas starts hidden, and the second lottery test expects
            // it after a spin onto an owned pilot.
            m.lm.ButtonsToDeaktWhileLotterie = new[] { m.upgradeButton };
            m.lm.objectsToDeaktWhileLotterie = new[] { m.shopPanel };
            m.lm.failCanvas = m.failCanvas;
            // P8 expects this Animator to have fired locked, then unlocked.
            m.lm.buttonAnim = m.lotteryButton.gameObject.AddComponent<Animator>();

            m.managers.SetActive(true);
            carousel.SetActive(true);
            return m;
        }
    }

    /// <summary>The hangar of the next start: boosters, ship and drill stats, and the chosen pilot's model.</summary>
    public class Hangar
    {
        public characterList cl;
        public planeStats ship;
        public DrillStats drill;
        public BoosterManager boosters;
        public GameObject spawnPoint;

        public static Hangar Build()
        {
            var h = new Hangar();
            var managers = new GameObject("HangarManagers");
            managers.SetActive(false);
            managers.AddComponent<CoinBank>();
            managers.AddComponent<GameLevelManager>();
            h.boosters = managers.AddComponent<BoosterManager>();
            h.cl = managers.AddComponent<characterList>();
            h.cl.players = Pilots();
            h.cl.actualElement = h.cl.players[0];
            // Every ship parameter starts at 10 with +1 per extra sublevel. Ace's damage modifier
            // of 3 gives 13, Hunter's crit modifier of 2 gives 12, and unmodified parameters stay
            // 10. Upgrade costs start at 100 with a factor of 1.5.
            h.ship = managers.AddComponent<planeStats>();
            h.ship.cl = h.cl;
            string[] names = { "health", "damage", "fireRate", "crit", "critDamage", "mass", "powerupTime", "money" };
            planeStats.planeParameters[] ps = { h.ship.planeHealth, h.ship.weaponDamage, h.ship.weaponFireRate, h.ship.critChance,
                h.ship.critDamageMultiplier, h.ship.planeMass, h.ship.powerupDuration, h.ship.moneyMultiplier };
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].name = names[i];
                ps[i].baseValue = 10;
                ps[i].baseValueAddPerLevel = 1;
                ps[i].baseValueFactorAddPerLevel = 1;
                ps[i].baseUpgradeCost = 100;
                ps[i].UpgradeCostIncreaseFactor = 1.5;
            }
            // Drill parameters start at 5 with +1 per level and have no cost settings; Ace's
            // drill-head modifier of 2 gives 7.
            h.drill = managers.AddComponent<DrillStats>();
            h.drill.cl = h.cl;
            string[] drillNames = { "drillHead", "drillAuto", "warehouse", "motor", "gearing", "sensors" };
            DrillStats.drillParameters[] dp = { h.drill.drillHead, h.drill.drillAutomatic, h.drill.warehouse, h.drill.motor, h.drill.gearing, h.drill.sensors };
            for (int i = 0; i < dp.Length; i++)
            {
                dp[i].name = drillNames[i];
                dp[i].baseValue = 5;
                dp[i].baseValueAddPerLevel = 1;
                dp[i].baseValueFactorAddPerLevel = 1;
            }
            // The seat is activated after the managers, so the spawner's Awake and OnEnable run
            // once the character list is live.
            h.spawnPoint = new GameObject("PilotSeat");
            h.spawnPoint.SetActive(false);
            h.spawnPoint.AddComponent<spawnActualPlayer>().cl = h.cl;
            managers.SetActive(true);
            h.spawnPoint.SetActive(true);
            return h;
        }

        public string SeatedPilot()
        {
            // Finds the CharacterConfig on the seat or below it. If no pilot was spawned the
            // lookup gives null, and reading the name throws.
            return spawnPoint.GetComponentInChildren<CharacterConfig>().characterName;
        }
    }
}
