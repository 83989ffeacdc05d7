using UnityEngine;
using UnityEngine.Events;
//Called when player collides with this by PlayerCollision
[RequireComponent(typeof(Collider))]
public class PowerupConfig : MonoBehaviour
{
    //Currently unused, but usefull event to call actions when powerup is collected.
    [System.Serializable]
    public class mEvent : UnityEvent{}
    public mEvent OnPowerup; //Event called when Powerup is collected by Player
    public powerupTyp Powerup; //Type of powerup, set int editor
    bool wasCollected = false;//Used to avoid double collection 
    private Collider myCol;//Used to disable collider on collection

    //Called when player collides. returns Powerup type to add its effect to the player.
    public PowerupConfig.powerupTyp collect()
    {
        myCol.enabled = false;
        if (!wasCollected)
        {
            OnPowerup.Invoke();
            wasCollected = true;
            return Powerup;
        }
        return powerupTyp.None;

    }

    // Use this for initialization
    void Start()
    {
        myCol = gameObject.GetComponent<Collider>();
    }

    /// Different possible Powerups
    public enum powerupTyp
    {
        Bomb,
        Laser,
        Invulnerability,
        ShildRegen,
        CoinDoubler,
        CompanionRocketShooter,
        Booster,
        None
    }

}
