/*
 * Moves on from the thanks panel by calling UIController's LoginDone.
 */
using UnityEngine;

namespace ValnoTia
{
    public class ThanksController : MonoBehaviour
    {
        public void TakeMeToLobby()
        {
            UIController.instance.LoginDone();
        }
    }
}
