using System;

namespace Model
{
    /// <summary>
    /// A game reply (deal, start, gethand, hit, stand, double, split, insurance, autoplay), read with
    /// JsonUtility. Player is the seat of this device; the two other seats are ExternalPlayer1 and 2.
    /// </summary>
    [Serializable]
    public class GameAction
    {
        public bool IsSuccess;
        public string Message = "";
        public double Balance;
        public Player Player = new Player();
        public Player ExternalPlayer1 = new Player();
        public Player ExternalPlayer2 = new Player();
        public Assets.Scripts.Model.Hand DealerHand = new Assets.Scripts.Model.Hand();
        public int GameStage;
    }
}
