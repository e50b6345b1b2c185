/*
 * Holds the reward currency and amount exactly as the Java callback sent them, both as strings.
 */
using System;

namespace LorroZa.Api
{

    public class AMRewardEventArgs : EventArgs
    {
        public string Currency { get; set; }

        public string Amount { get; set; }
    }
}
