/*
 * Outcome of one draw: the result and jackpot multiplier as text, win points, the updated balance,
 * and the next game's ID and draw time.
 */
using System;

namespace Models
{
    public class GetResult_Response: ResponseBase
    {
        public double Balance { get; set; }
        public string Result { get; set; }
        public string JackpotMultiply { get; set; }
        public int NextGameID {get; set; }
        public DateTime NextDrawTime { get; set; }
        public double WinPoint { get; set; }
        public DateTime CurrentTime { get; set; }
        public int GameID { get; set; }
    }
}
