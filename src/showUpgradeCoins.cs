/*
 * Shows the bank's last loaded coin balance with the same easing counter as the in-level display.
 * FixedUpdate moves the shown value toward 110% of the balance and clamps it, and Update writes it
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class showUpgradeCoins : MonoBehaviour {

    Text t;
    double money;
    double dispMoney;

    [Range(0f, 1f)]
    public float lerpValue = 0.05f;

    // Use this for initialization
    void Start()
    {
        t = this.gameObject.GetComponent<Text>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        money = CoinBank.getLastLoadedCoins();
        dispMoney = Mathd.Lerp(dispMoney, 1.1 * money, lerpValue);
        // A balance that drops is shown immediately, since the counter is clamped down at once.
        if (dispMoney > money)
        {
            dispMoney = money;
        }
    }

    void Update()
    {
        t.text = df.instance.toString (dispMoney);
    }
}
