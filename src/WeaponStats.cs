/*
 * Holds one weapon's shop text, cost, sprite, attack cooldown in seconds and integer damage range
 * as an asset.
 */
using UnityEngine;

[System.Serializable]
public class WeaponStats : ScriptableObject {

    public string weaponName;
    public int cost;
    public string weaponDescription;

    public Sprite image;
    public float attackSpeed;
    public int damageMin;
    public int damageMax;
}
