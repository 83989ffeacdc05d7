/*
 * Rolls one reward from a weighted list when the scene starts, grants it through the matching bank
 * or manager and shows its text and object. Money rewards scale with the level: baseMoney times
 * enemyLevelStrengthFactor raised to the last loaded level. Ticking __testRoll in the inspector
 * rerolls and grants again, and it also fires the reward's animator trigger.
 */
using UnityEngine;

public class LevelRewardManager : MonoBehaviour {

    public Animator anim;

    public UnityEngine.UI.Text rewardValueText;

    public reward __rolledReward;
    public bool __testRoll = false;

    public enum rewardTyp
    {
        none,
        money,
        ticket,
        rareTicket,
        booster,
        energyCore,
        keys
    }
   
 
    [System.Serializable]
    public class reward
    {
        public rewardTyp type;
        public GameObject rewardGameobject;
        private string rewardText = "reward";
        public string animatorTrigger = "trigger";
        /// <summary>
        /// propability is a relative weight, not a share of 1, because the roll is taken against
        /// the sum of all weights.
        /// </summary>
        public float propability = 1f;        
    }


    public reward[] rewards;
    

    public double baseMoney = 100;

    public double __calculatedMoney;

    public int minKeys = 5;
    public int maxKeys = 25;

    // Use this for initialization
    void Start () {
        
        //calc money
        __calculatedMoney = (baseMoney * Mathd.Pow(GameLevelManager.instance.enemyLevelStrengthFactor, GameLevelManager.lastLoadedLevel));        


        //get reward
        __rolledReward = getRandomReward();

        giveRolledReward(__rolledReward);


    }


    private void Update()
    {
        if (__testRoll)
        {
            __testRoll = false;
            __rolledReward = getRandomReward();
            if (anim != null)
            {
                anim.SetTrigger(__rolledReward.animatorTrigger);
            }

            if (__rolledReward.rewardGameobject != null)
            {
                __rolledReward.rewardGameobject.SetActive(true);
            }
            giveRolledReward(__rolledReward);
        }
    }

    /// <summary>
    /// Every rewardTyp value has its own check and a reward has one type, so one branch runs; any
    /// type, including none, then activates its rewardGameobject.
    /// </summary>
    private void giveRolledReward(reward r)
    {
        //interpret the win
        if (r.type == rewardTyp.none)
        {
            rewardValueText.text = "Sorry, try again.";
        }

        if (r.type == rewardTyp.booster)
        {
            if (BoosterManager.instance!=null)
            {
                BoosterManager.instance.addRandomBooster();
            }
            
            rewardValueText.text = "1 BOOSTER";
        }

        if (r.type == rewardTyp.energyCore)
        {
            EnergyCoreBank.addCores(1);
            rewardValueText.text = "1 ENERGY CORE";
           
        }

        if (r.type == rewardTyp.money)
        {
            // Money uses the value computed in Start, e.g. baseMoney 100 with a factor of 1.5 at
            // level 2 gives 225.
            levelCoinCounter.instance.addCoins(__calculatedMoney, true);
            levelCoinCounter.instance.save();
            rewardValueText.text = "$ " + df.instance.toString(__calculatedMoney);
          
        }

        if (r.type == rewardTyp.rareTicket)
        {
            LotteryBank.addRareTickets(1);
            rewardValueText.text = "1 RARE TICKET";
        }

        if (r.type == rewardTyp.ticket)
        {
            LotteryBank.addTickets(1);
            rewardValueText.text = "1 COMMON TICKET";
        }

        if (r.type == rewardTyp.keys)
        {
           // Integer Random.Range excludes its upper bound, so the +1 makes maxKeys reachable: the
           // defaults give 5 to 25 keys.
           int keys=UnityEngine.Random.Range(minKeys,maxKeys+1);
           KeyBank.addKeys(keys);
           rewardValueText.text = "" + keys + " KEYS";

        }



       

        if (r.rewardGameobject != null)
        {
            r.rewardGameobject.SetActive(true);
        }
    }


    /// <summary>
    /// Picks a reward by subtracting each weight from a uniform value between 0 and the total until
    /// it drops below zero. For example, weights 1 and 3 give a total of 4, and a roll of 2.5
    /// leaves 1.5 after the first weight and -1.5 after the second, which selects index 1.
    /// </summary>
    private reward getRandomReward()
    {
        //get full distance
        float fullDistance=0;

        foreach (var rew in rewards)
        {
            fullDistance += rew.propability;
        }


        //random
        float random = UnityEngine.Random.Range(0,fullDistance);

        //stepping through
        int index = 0;
        foreach (var rew in rewards)
        {
            random -= rew.propability;
            if (random<0)
            {
                return rewards[index];
            }

            index++;
        }

        Debug.LogWarning("ZK: should not reach here! Something in my logic is faulty!");
        return rewards[0];

    }

   

}
