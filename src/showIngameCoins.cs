/*
 * Shows the running coin total during a level: the bank balance read at Start plus the coins
 * earned so far. A displayed counter eases toward that total in FixedUpdate, and Update writes it
 * to the Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class showIngameCoins : MonoBehaviour {

    Text t;
    levelCoinCounter lcc;
    double startMoney;
	// Use this for initialization
	void Start () {

        t = this.gameObject.GetComponent<Text>();
        lcc = levelCoinCounter.instance;
        startMoney = CoinBank.getCoins();
    }




    /// <summary>
    /// Lowers the base balance and advances the displayed counter one step at once. If the total
    /// drops, the clamp pulls the counter straight down.
    /// </summary>
    public void subtractFromStartMoney(double coins)
    {
        startMoney = startMoney-coins;

        money = lcc.__coinsEarned + startMoney;
        dispMoney = Mathd.Lerp(dispMoney, 1.1 * money, lerpValue);
        if (dispMoney > money)
        {
            dispMoney = money;
        }
    }

    double money;
    double dispMoney;



    [Range(0f,1f)]
    public float lerpValue=0.05f;
	// Update is called once per frame
	void FixedUpdate () {


        money = lcc.__coinsEarned+startMoney;
        // Easing toward 110% of the total and then clamping lets the counter land exactly. From 0
        // toward 100 with lerpValue 0.05, it shows 5.5, then about 10.7, and stops at 100.
        dispMoney = Mathd.Lerp(dispMoney, 1.1 * money, lerpValue);
        if (dispMoney > money)
        {
            dispMoney = money;
        }
    }

    void Update()
    {        
        t.text = df.instance.toString(dispMoney);
    }
}
