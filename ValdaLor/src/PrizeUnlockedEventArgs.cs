/*
 * Event arguments carrying the unlocked Prize, which only the constructor sets.
 */
using System;

namespace ValdaLor
{
    public class PrizeUnlockedEventArgs : EventArgs
    {
        public Prize Award { get; private set; }


        public PrizeUnlockedEventArgs(Prize award)
        {
            Award = award;
        }
    }
}
