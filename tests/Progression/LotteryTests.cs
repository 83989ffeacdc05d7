/*
 * Tests the pilot lottery. BuildShop creates the managers, a panel with TSLotterieManager wired to
 * its buttons, ticket counters and an availability badge, all inactive, then activates them
 * together. LoadShop registers that builder as the "Lottery" scene and loads it, so each test
 * enters through scene loading. The tests cover a ticket draw that unlocks and seats a pilot, key
 * draws refused without keys, a rare draw that survives a restart, and a single ad re-roll after a
 * duplicate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class LotteryTests : EngineTest
{
    /// <summary>
    /// Holds the parts a test drives or checks, filled by BuildShop.
    /// </summary>
    class Shop
    {
        public TSLotterieManager ts;
        public Button ticket, rareTicket, buyNormal, buyRare, reroll;
        public GameObject available;
        public Text tickets, rareTickets;
    }

    static Button Button(string name, UnityEngine.Events.UnityAction click)
    {
        var b = new GameObject(name).AddComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    /// <summary>The pilot lottery scene, loaded as "Lottery"; the last one built is returned.</summary>
    static Shop LoadShop()
    {
        Shop s = null;
        // The builder runs whenever the scene loads and overwrites s, so the shop returned is the
        // last one built.
        SceneManager.RegisterScene("Lottery", () => s = BuildShop());
        SceneManager.LoadScene("Lottery");
        Loop.Frames(2);
        return s;
    }

    static Shop BuildShop()
    {
        var s = new Shop();
        var managers = Inactive("Managers");
        managers.AddComponent<KeyBank>();
        managers.AddComponent<LotteryBank>();
        managers.AddComponent<playerCryptoManager>();
        managers.AddComponent<AdManager>();
        var cl = managers.AddComponent<characterList>();
        // The pilots list starts with its first pilot selected.
        cl.players = PilotScenes.Pilots();
        cl.actualElement = cl.players[0];

        var panel = Inactive("LotteryPanel");
        var seat = new GameObject("Seat");
        seat.transform.position = new Vector3(0, 1, 0);
        // The seat is where SpawnLotteryPlayer places the won pilot, which is later read back from
        // its children.
        panel.AddComponent<SpawnLotteryPlayer>().headBaseTransform = seat.transform;
        s.ts = panel.AddComponent<TSLotterieManager>();
        s.ts.ai = PilotScenes.Abilities(panel);
        s.ts.sr = PilotScenes.Rarity(panel);
        s.ts.charNameValue = PilotScenes.Text("WonPilot");
        s.ts.duplicateInfo = new GameObject("Duplicate");
        s.ts.lotterieAnim = panel.AddComponent<Animator>();
        s.ticket = Button("Ticket", s.ts.buyCommonWithTicket);
        s.rareTicket = Button("RareTicket", s.ts.buyRareWithTicket);
        s.buyNormal = Button("BuyNormal", s.ts.buyCommonWithKeys);
        s.buyRare = Button("BuyRare", s.ts.buyRareWithKeys);
        s.reroll = Button("Reroll", s.ts.showAd);
        s.ts.TicketButton = s.ticket.gameObject;
        s.ts.RareTicketButton = s.rareTicket.gameObject;
        s.ts.buyNormalButton = s.buyNormal.gameObject;
        s.ts.buyRareButton = s.buyRare.gameObject;
        s.ts.rerollButton = s.reroll.gameObject;

        s.tickets = Inactive("Tickets").AddComponent<Text>();
        s.tickets.gameObject.AddComponent<ShowTickets>();
        s.rareTickets = Inactive("RareTickets").AddComponent<Text>();
        s.rareTickets.gameObject.AddComponent<ShowRareTickets>();
        var badge = Inactive("LotteryBadge");
        s.available = new GameObject("Available");
        badge.AddComponent<ActivateIfLotteryAvailable>().goToActivate = s.available;

        // Activating the objects together runs each Awake only after every reference above is
        // assigned.
        foreach (var go in new[] { managers, panel, s.tickets.gameObject, s.rareTickets.gameObject, badge }) go.SetActive(true);
        return s;
    }

    [Fact]
    public void P7_a_ticket_draw_withdraws_a_ticket_and_unlocks_and_selects_a_pilot()
    {
        // Tickets added before loading, so the counter starts at "2", the ticket button shows and
        // the key button hides.
        LotteryBank.addTickets(2);
        var s = LoadShop();
        Assert.Equal("2", s.tickets.text);
        Assert.True(s.available.activeSelf);
        Assert.True(s.ticket.gameObject.activeSelf);
        Assert.False(s.buyNormal.gameObject.activeSelf);

        // A rare chance of 0 makes the ticket draw a common pilot.
        s.ts.CommonTicketRarePossibility = 0f;
        s.ticket.onClick.Invoke();
        Loop.Frames(2);
        Assert.Equal("1", s.tickets.text);
        Assert.Equal("Ace", s.ts.charNameValue.text);   // the seeded draw among the common pilots
        Assert.Equal("Ace", SpawnLotteryPlayer.instance.GetComponentInChildren<CharacterConfig>().characterName);
        Assert.Equal("+3 DAMAGE", s.ts.ai.abilityDisplays[0].abilityText.text);
        Assert.Equal("COMMON", s.ts.sr.RarityValue.text);
        Assert.False(s.ts.duplicateInfo.activeSelf);
        // Selecting the pilot before loading the hangar is what leaves it seated there.
        s.ts.selectCharacter();

        PilotScenes.Hangar hangar = null;
        SceneManager.RegisterScene("Hangar", () => hangar = PilotScenes.Hangar.Build());
        SceneManager.LoadScene("Hangar");   // leaving the lottery keeps the pilot
        Loop.Frames(2);
        Assert.Equal("Ace", hangar.SeatedPilot());
        // A fresh playerCryptoManager reads the unlock from saved data, so the draw was stored,
        // not only held in memory.
        Assert.True(new GameObject("Unlocks").AddComponent<playerCryptoManager>().getUnlock("Ace"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void Key_draws_are_refused_without_keys_a_rare_draw_gives_a_rare_pilot_and_survives_a_kill()
    {
        // 50 keys afford neither draw, so both key buttons are non-interactable and a direct call
        // is refused with no result and no keys taken.
        KeyBank.addKeys(50);
        var s = LoadShop();
        Assert.False(s.available.activeSelf);
        Assert.False(s.ticket.gameObject.activeSelf);
        Assert.True(s.buyNormal.gameObject.activeSelf);
        Assert.False(s.buyNormal.interactable);
        Assert.False(s.buyRare.interactable);
        s.ts.buyCommonWithKeys();
        Assert.Null(s.ts.__lotteryResult);
        Assert.Equal(50, KeyBank.getKeys());

        // With 1050 keys, the 2.1 s wait lets the buttons and badge update; the rare draw then
        // costs 1000 and leaves 50, too few for another.
        KeyBank.addKeys(1000);
        Loop.Run(2.1f);
        Assert.True(s.available.activeSelf);
        Assert.True(s.buyNormal.interactable);
        Assert.True(s.buyRare.interactable);
        s.buyRare.onClick.Invoke();
        Assert.Equal(50, KeyBank.getKeys());
        Assert.Equal("Hunter", s.ts.charNameValue.text);   // the only winnable rare pilot
        Assert.Equal("SELDOM", s.ts.sr.RarityValue.text);
        Assert.False(s.buyRare.interactable);

        Loop.Reset();   // the game is killed before the lottery is left
        s = LoadShop();
        // The unlock is saved at draw time, so it holds even though the lottery was never left.
        Assert.True(new GameObject("Unlocks").AddComponent<playerCryptoManager>().getUnlock("Hunter"));
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void A_duplicate_offers_one_ad_reroll_while_an_ad_is_ready()
    {
        // Rookie and Ace are already unlocked, so a common draw gives a duplicate and shows the
        // duplicate notice.
        var earlier = new GameObject("EarlierSession").AddComponent<playerCryptoManager>();
        earlier.setUnlock("Rookie");
        earlier.setUnlock("Ace");
        LotteryBank.addTickets(3);
        var s = LoadShop();
        s.ts.CommonTicketRarePossibility = 0f;

        // With no ad ready, no re-roll button appears even after 3.5 s.
        UnityEngine.Advertisements.Advertisement.ready = false;
        s.ticket.onClick.Invoke();
        Assert.True(s.ts.duplicateInfo.activeSelf);
        Loop.Run(3.5f);
        Assert.False(s.reroll.gameObject.activeSelf);

        UnityEngine.Advertisements.Advertisement.ready = true;
        // The second ticket draws again; with an ad ready the re-roll button appears, and
        // re-rolling shows a rewarded video and draws once more without using a ticket, leaving 3
        // − 2 = 1.
        s.ticket.onClick.Invoke();
        Loop.Run(1.1f);
        Assert.True(s.reroll.gameObject.activeSelf);
        s.reroll.onClick.Invoke();
        Assert.Contains("rewardedVideo", UnityEngine.Advertisements.Advertisement.shown);
        Assert.True(s.ts.__rerollDone);
        Assert.False(s.reroll.gameObject.activeSelf);
        Assert.Equal(new[] { "lotteryDone", "lotteryDone", "reroll", "lotteryDone" }, s.ts.lotterieAnim.firedTriggers);
        Assert.Equal(1, LotteryBank.getTickets());   // the re-roll is free

        // The third draw offers no re-roll, since one was already used in this visit.
        s.ticket.onClick.Invoke();   // one re-roll per visit
        Loop.Run(3.5f);
        Assert.False(s.reroll.gameObject.activeSelf);
        Assert.Empty(Loop.Errors);
    }
}
