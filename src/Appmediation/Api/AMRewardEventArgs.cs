/*
 * Reward data; the currency and amount stay as the strings sent from Java.
 */
using System;

namespace Appmediation.Api {
    public class AMRewardEventArgs: EventArgs {
        public string Currency { get; set; }
        public string Amount { get; set; }
    }
}
