using System;

namespace NetSync
{
    /// <summary>
    /// Reports an error of NetSync: a message for the user and the original exception, either may
    /// be null.
    /// </summary>
    public delegate void ErrorInput(string usrMsg, Exception origException);
}
