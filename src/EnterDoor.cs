/*
 * Acts as a scene door: while the player is in its trigger a prompt shows and F loads sceneName.
 * The door's own tag sets a static spawn index, which after the load places the player at that
 * spawn point; PlayerHealth reads the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnterDoor : MonoBehaviour {

    public string sceneName;
    public GameObject player;
    public Transform[] spawnPoint;
    /// <summary>
    /// Static, so it is shared by all doors and kept across scene loads.
    /// </summary>
    public static int spawnPointIndex;

    public Text doorText;

    
    void OnLevelWasLoaded()
    {
        player.transform.position = spawnPoint[spawnPointIndex].position;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {

        // These checks test this door's own tag, not the entering collider's.
        if (CompareTag("Church"))
        {
            spawnPointIndex = 0;
            Debug.Log("The index is:" + spawnPointIndex);
        }

        if (CompareTag("Blacksmith"))
        {
            spawnPointIndex = 1;
            Debug.Log("The index is:" + spawnPointIndex);
        }

        if (CompareTag("Arena"))
        {
            spawnPointIndex = 2;
            Debug.Log("The index is:" + spawnPointIndex);
        }


        if (collider.CompareTag("Player"))
        {
            doorText.text = "Press [F] to Enter";
              if(Input.GetKeyDown("f"))
              {
                    SceneManager.LoadScene(sceneName);
              }


        }

        
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if(collider.tag == "Player" && Input.GetKeyDown("f"))
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            doorText.text = string.Empty;
        }
    }

}
