/*
 * Shows the assigned WeaponStats sprite on this object's SpriteRenderer at Start and again every
 * frame, so swapping the weapon reference shows at once.
 */
using UnityEngine;

public class CurrentWeapon : MonoBehaviour {

    public WeaponStats currentWeapon;

    private SpriteRenderer spriteRenderer;
    

	// Use this for initialization
	void Start () {

        spriteRenderer = GetComponent<SpriteRenderer>();
        updateWeapon();
	}
	
	// Update is called once per frame
	void Update () {

        updateWeapon();
    }

    void updateWeapon()
    {
        // A null sprite leaves the last one shown.
        if (currentWeapon.image == null)
        {
            Debug.Log("A weapon image was not set properly! (it's NULL)");
            return;
        }
        spriteRenderer.sprite = currentWeapon.image;

    }


}
