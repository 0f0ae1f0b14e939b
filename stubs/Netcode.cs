// Stand-in for Unity's Netcode, not Netcode itself: there is no network, so host and client are
// this one process.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Unity.Netcode
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton;
        public NetworkSceneManager SceneManager = new NetworkSceneManager();
        public bool IsHost { get; private set; }

        void Awake()
        {
            Singleton = this;
        }

        public void StartHost()
        {
            IsHost = true;
        }

        // There is no host to join.
        public void StartClient()
        {
        }
    }

    public class NetworkSceneManager
    {
        // Only the host loads a scene for everyone; a client's call is refused.
        public void LoadScene(string sceneName, LoadSceneMode loadSceneMode)
        {
            if (!NetworkManager.Singleton.IsHost)
            {
                Debug.Log("Only the host can load a scene over the network.");
                return;
            }
            SceneManager.LoadScene(sceneName);
        }
    }
}
