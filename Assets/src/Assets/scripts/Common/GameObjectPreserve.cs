using UnityEngine;

namespace Assets.scripts.common
{
    /// <summary>
    /// Class to Preserve Gameobect throughout Game life-cycle | Makes sure one instance exist.
    /// </summary>
    public class GameObjectPreserve : MonoBehaviour
    {
        private static GameObject instance;
        /// <summary>
        /// The first instance to wake wins and survives scene loads; any copy that wakes later,
        /// such as the one placed again when its scene reloads, destroys its whole GameObject at
        /// once.
        /// </summary>
        private void Awake()
        {
            if (instance != null)
            {
                Destroy(this.gameObject);
                return;
            }
            instance = this.gameObject;
            DontDestroyOnLoad(this.transform.gameObject);
        }
    }
}
