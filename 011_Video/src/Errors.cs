/*
 * Declares a callback delegate that takes a message string and the exception behind it.
 */
using System;

namespace Video
{
    public delegate void ErrorInput(string usrMsg, Exception origException);
}
