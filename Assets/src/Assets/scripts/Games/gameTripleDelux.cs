/*
 * Logs a message when Start runs and does nothing else.
 */
using UnityEngine;

namespace Assets.scripts.Games
{
    public class gameTripleDelux : MonoBehaviour
    {
        void Start()
        {

            Debug.Log("Triple started");
        }
    }
}
