/*
 * Event data for a failed load; Android clients set Message from the Java error's name().
 */
using System;

namespace Appmediation.Api {
    public class AMFailedToLoadEventArgs: EventArgs {
        public string Message { get; set; }    
    }
}
