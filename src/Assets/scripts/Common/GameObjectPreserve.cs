using UnityEngine;

namespace Assets.scripts.common
{
    /// <summary>
    /// Keeps the first instance across scene loads; later copies destroy themselves in Awake.
    /// </summary>
    public class GameObjectPreserve : MonoBehaviour
    {
        private static GameObject instance;

        void Awake()
        {
            // to prevent java back key destroy multiple instance of gameobject
            if (instance != null)
            {
                Destroy(this.gameObject);
                return;
            }
            instance = this.gameObject;
            // Registered only for the first instance, so a reloaded scene cannot stack duplicates.
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
