/*
 * A challenge type with no behaviour beyond what it inherits.
 */
using UnityEngine;

public class challenge_powerUp3diff : challengeImplementation
{

}
