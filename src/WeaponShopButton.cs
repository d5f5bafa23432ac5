/*
 * Fills a shop button's name, description and cost texts from one entry of the arena controller's
 * weapons array and, on click, selects that entry as its current weapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopButton : MonoBehaviour {

    public ArenaCombatControl characterLook;
    public int weaponNumber;
    public Text wepName;
    public Text description;
    public Text cost;


	// Use this for initialization
	void Start () {
        setButton();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void setButton()
    {
        wepName.text = characterLook.weapons[weaponNumber].weaponName;
        description.text = characterLook.weapons[weaponNumber].weaponDescription;
        cost.text = characterLook.weapons[weaponNumber].cost.ToString();
    }

    public void OnClick()
    {
        // The controller uses this index for the next attack's cooldown.
        characterLook.currentWeapon = weaponNumber;
    }

}
