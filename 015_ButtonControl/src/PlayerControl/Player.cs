using UnityEngine;

namespace PlayerControl
{
    /// <summary>
    /// Balance, coin size multiplier and held coin size are static, so every Player instance shares
    /// them.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public int coinValueSetNum;//used to store the coin value set for slot saves
        public static int coinSizeMult = 1; //the mulitplyer your coin size is x by
        public int coinsPerLine = 1; //used to store the bet amount y your current indexed coin value
        public static int balance; //stores the amount of coins you have
        public static int holdCoinSize;

        void Start()
        {
            // Copies the bet per line at start; later changes to coinsPerLine do not update
            // holdCoinSize.
            holdCoinSize = coinsPerLine;
        }
    }

}
