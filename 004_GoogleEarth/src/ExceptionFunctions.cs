/*
 * Defines a delegate type for passing a user-facing message together with the exception that
 * caused it.
 */
using System;
using System.Windows.Forms;

namespace GoogleEarth
{
    public delegate void ErrorInput(string usrMsg, Exception origException);
}
