/*
 * Gives an object 10 hitpoints, subtracts a weapon damage roll on each trigger entry unless this
 * object is tagged Weapon, and at zero reloads the scene for a Player or destroys anything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Collisions : MonoBehaviour {

    public WeaponStats[] weapons;
    public int currentWeapon;

    float hitpoints = 10;

	// Update is called once per frame
	void Update () {
	
		if (hitpoints <= 0)
        {
            Death();
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {

        if (this.tag == "Weapon")
        {
            return;
        }

            // The int Range excludes the max: damageMin 2 and damageMax 4 roll 2 or 3.
            hitpoints -= UnityEngine.Random.Range(weapons[currentWeapon].damageMin, weapons[currentWeapon].damageMax);
    }

    void Death()
    {
        if (this.tag == "Player")
        {
            SceneManager.LoadScene("mainScene1");
        }
        else
        {
            Destroy(gameObject);
        }

    }



	
}
