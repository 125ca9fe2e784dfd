/*
 * Holds coin settings; on Start, this instance's coinsPerLine is copied into the static
 * holdCoinSize, which all instances and other classes share.
 */
using UnityEngine;

namespace PlayerControl
{
    public class Player : MonoBehaviour
    {
        public static int coinSizeMult = 1;

        public int coinsPerLine = 1;

        public int coinValueSetNum;

        public static int balance;

        public static int holdCoinSize;

        // Use this for initialization
        void Start ()
        {

            holdCoinSize = coinsPerLine;
        }
    }
}
