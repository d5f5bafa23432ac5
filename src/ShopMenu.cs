using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopMenu : MonoBehaviour {

    public string sceneName;

    // Update is called once per frame
    void Update() {
        
        // Any F press in this scene loads sceneName, with no position check.
        if(Input.GetKeyDown("f"))
        {
            SceneManager.LoadScene(sceneName);
        }
        }

    }
