using UnityEngine;

public class PlayerHealth : MonoBehaviour {

    [SerializeField]
    private EnterDoor spawn;

    public float health = 100f;
	// Update is called once per frame
	void Update () {
        // At zero or below the player respawns once, with its health given back.
        if(health <= 0)
        {
            OnLevelWasLoaded();
            health = 100f;
        }
	}

    void OnTriggerEnter2D (Collider2D other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            Debug.Log("hit");
            // Each "Enemy" trigger entry costs one point, so 100 hits empty the default health.
            health--;
        }
        
    }

    void OnLevelWasLoaded()
    {
        spawn.player.transform.position = spawn.spawnPoint[EnterDoor.spawnPointIndex].position;
    }
}
