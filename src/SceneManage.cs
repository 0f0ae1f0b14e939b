/*
 * Persists across scene loads and switches scenes from menu actions, starting the Netcode host or
 * client as needed; MainMenu also removes the Esc object and this one.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManage : NetworkBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    public void MainMenu()
    {
        Debug.Log("called main menu");
        Destroy(GameObject.Find("Esc").gameObject);
        SceneManager.LoadScene("MainMenu");
        Destroy(gameObject);
    }

    public void Host()
    {
        // The host goes to the lobby at once, while a client only connects here.
        NetworkManager.Singleton.StartHost();

        MultiPlayerLoby();
    }

    public void Client()
    {
        NetworkManager.Singleton.StartClient();
    }

    public void StartGame()
    {
        // Loads through Netcode's scene manager so connected clients follow; the other loads are
        // local only.
        NetworkManager.SceneManager.LoadScene("Game", LoadSceneMode.Single);
    }
    public void MultiPlayerLoby()
    {
        SceneManager.LoadScene("Lobby");
    }
    public void MultiPlayer()
    {
        SceneManager.LoadScene("Multi");
    }

    public void Tutorial()
    {
        SceneManager.LoadScene("Tutorial");
    }
    
    public void Credits()
    {
        SceneManager.LoadScene("Credits");
    }
}
