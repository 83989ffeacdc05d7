/*
 * Holds per-character data edited in the inspector: rarity, a list of modifier and value bonuses,
 * unlock and lottery flags, and the rotations and positions used when the character is shown in
 * selection, in game and in the main menu. A static helper picks a random modifier.
 */
using System;
using UnityEngine;

public class CharacterConfig : MonoBehaviour
{
    public enum charType { normal, seldom, epic, legendary };

    public enum modifier { none, armor, shield, shotDmg, critChance, flyDynamic, powrupTime, shieldRegeneration, shotRate,critDamage, headHunter, drillHead, drillAutomatic, warehouse, motor, gearing, sensors };

    [Serializable]
    public class valueModification
    {
        public modifier modification;
        public int value = 1;
    }

    [SerializeField] public string characterName = "CharacterKey";
    [SerializeField] public string charDescription = string.Empty;

    public charType type = charType.normal;

    public valueModification[] extras;

    public bool isUnlocked = false;
    public bool lotterieWinnable = true;

    public Vector3 selectionRotation = Vector3.zero;
    public Vector3 ingameRotation = Vector3.zero;
    public Vector3 ingamePosition = Vector3.zero;
    public Vector3 mainMenuRotation = Vector3.zero;
    public Vector3 mainMenuPosition = Vector3.zero;

    public static modifier GetRandomEnum()
    {
        System.Array values = System.Enum.GetValues(typeof(modifier));
        // Random.Range with int arguments excludes the upper bound, so every enum value, none
        // included, can be returned.
        return (modifier)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }
}
