// Stand-in for the base exception of the TurboActivate licensing library, which can't be had here:
// it carries the message that each subclass in src/wyDay gives it.
using System;

namespace wyDay.TurboActivate
{
    public class TurboActivateException : Exception
    {
        public TurboActivateException(string message) : base(message)
        {
        }
    }
}
