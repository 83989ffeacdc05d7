/*
 * Tests the main menu's prestige panel. A saved earlier game is built first; then LoadMenu
 * registers and loads a "MainMenu" scene whose builder wires a PrestigeManager to the hangar, the
 * banks and the reward texts. The builder writes into one captured Menu object, so each later load
 * of "MainMenu" refills that object, including the reload that prestige triggers. Assertions after
 * a reload therefore read the new scene's components.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class PrestigeTests : EngineTest
{
    /// <summary>
    /// Holds the objects of the most recently loaded menu; the scene builder overwrites its fields
    /// on each load.
    /// </summary>
    class Menu
    {
        public PilotScenes.Hangar hangar;
        public PrestigeManager pm;
        public GameObject possibleInfo;
    }

    /// <summary>The main menu: the hangar with the prestige panel, registered as "MainMenu" and loaded.</summary>
    static Menu LoadMenu()
    {
        var m = new Menu();
        SceneManager.RegisterScene("MainMenu", () =>
        {
            m.hangar = PilotScenes.Hangar.Build();
            var banks = new GameObject("Banks");
            banks.AddComponent<LotteryBank>();
            banks.AddComponent<EnergyCoreBank>();
            // The panel stays inactive until every field below is set, so the manager's start-up
            // code sees a complete setup.
            var panel = Inactive("PrestigePanel");
            m.pm = panel.AddComponent<PrestigeManager>();
            m.pm.pcm = panel.AddComponent<playerCryptoManager>();
            m.pm.cl = m.hangar.cl;
            // One prestige character, granted at prestige level 1 and taken from the hangar's
            // fourth pilot; the test expects it to appear as "Ghost".
            m.pm.prestigeChars = new[] { new PrestigeManager.prestigeCharacter { level = 1, charPrefab = m.hangar.cl.players[3] } };
            m.pm.LevelToLoad = "MainMenu";
            m.pm.GoPrestigeButton = new GameObject("GoPrestige").AddComponent<Button>();
            m.pm.GoPrestigeButton.onClick.AddListener(m.pm.goPrestige);
            // Created inactive so the tests can tell when the manager switches it on.
            m.possibleInfo = new GameObject("PrestigePossible");
            m.possibleInfo.SetActive(false);
            m.pm.PrestigeInfoPossibleGO = m.possibleInfo;
            m.pm.currentPrestigeLevelValue = PilotScenes.Text("Prestige");
            m.pm.coreRewardValue = PilotScenes.Text("Cores");
            m.pm.characterRewardValue = PilotScenes.Text("RewardPilot");
            m.pm.minLevelNextPrestigeValue = PilotScenes.Text("MinLevel");
            m.pm.preTextMinLevelNextPrestigeValue = "Level ";
            panel.SetActive(true);
        });
        SceneManager.LoadScene("MainMenu");
        Loop.Frames(2);
        return m;
    }

    [Fact]
    public void P11_prestige_resets_level_coins_and_upgrades_and_pays_its_rewards()
    {
        GameTypeManager.mode = GameTypeManager.gameType.normal;
        var earlier = PilotScenes.Hangar.Build();   // an earlier game: upgraded ship and drill, a full warehouse
        earlier.ship.weaponDamage.__sublevel = 4;
        earlier.ship.setPlaneLevel(3);
        // Each part's upgrades reach the menu scene through what saveAll stores; the first
        // assertion after loading checks that sublevel 4 arrived.
        earlier.ship.saveAll();
        earlier.drill.drillHead.__sublevel = 2;
        earlier.drill.setDrillLevel(2);
        earlier.drill.saveAll();
        SecurePlayerPrefs.SetDouble(DrillManager.warehouseKey, 777);
        GameLevelManager.save(36);
        CoinBank.addCoins(5000);

        Menu m = LoadMenu();
        Assert.Equal(4, m.hangar.ship.weaponDamage.__sublevel);
        Assert.True(m.pm.GoPrestigeButton.interactable);
        // The preview works out to 5 % per core: 18 cores read 90 %, and after prestige the same
        // 18 cores raise damage from 10 to 19.
        Assert.Equal("18 Energy Cores (90%)", m.pm.coreRewardValue.text);
        Assert.Equal("Pilot unlock: Ghost", m.pm.characterRewardValue.text);

        m.pm.GoPrestigeButton.onClick.Invoke();
        Loop.Run(0.5f);   // the scene is loaded again
        // After the reload, level, coins, warehouse and upgrades are reset, while the prestige
        // level, one rare ticket and the 18 previewed cores are kept.
        Assert.Equal(1, GameLevelManager.getPrestigeLevel());
        Assert.Equal(1, GameLevelManager.getGameLevel());
        Assert.Equal(0, CoinBank.getCoins());
        Assert.Equal(0, SecurePlayerPrefs.GetDouble(DrillManager.warehouseKey));
        Assert.Equal(1, LotteryBank.getRareTickets());
        Assert.Equal(18, EnergyCoreBank.getCores());
        Assert.Equal(0, m.hangar.ship.weaponDamage.__sublevel);
        Assert.Equal(1, m.hangar.ship.__planeLevel);
        Assert.Equal(0, m.hangar.drill.drillHead.__sublevel);
        Assert.Equal(1, m.hangar.drill.__LocationLevel);
        Assert.Equal("Ghost", m.hangar.SeatedPilot());
        Assert.True(m.pm.pcm.getUnlock("Ghost"));
        Assert.Equal(19, m.hangar.ship.getWeaponDamage(), 6);   // 10 × (1 + 18 cores × 5 %)
        Assert.Equal("1", m.pm.currentPrestigeLevelValue.text);
        // After one prestige the minimum rises from 30 to 40, far above the current level 1, so
        // the button is locked again.
        Assert.Equal("Level 40", m.pm.minLevelNextPrestigeValue.text);
        Assert.False(m.pm.GoPrestigeButton.interactable);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void Prestige_opens_only_from_its_minimum_level()
    {
        // One level short of the first minimum of 30.
        GameLevelManager.save(29);
        Menu m = LoadMenu();
        Assert.False(m.pm.GoPrestigeButton.interactable);
        Assert.Equal("Level 30", m.pm.minLevelNextPrestigeValue.text);
        Assert.Equal("15 Energy Cores (75%)", m.pm.coreRewardValue.text);   // previewed at the minimum level
        Assert.False(m.possibleInfo.activeSelf);

        GameLevelManager.increaseGameLevel();   // a level won
        // One frame is enough for the panel to notice the new level and unlock.
        Loop.Frames(1);
        Assert.True(m.pm.GoPrestigeButton.interactable);
        Assert.True(m.possibleInfo.activeSelf);
        Assert.Empty(Loop.Errors);
    }
}
