/*
 * Carries the failure text that the platform clients take from the Java error's name().
 */
using System;

namespace LorroZa.Api
{

    public class AMFailedEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
