using System;

namespace Data
{
    /// <summary>
    /// Delegate pro hlášení chyby vstupu
    /// </summary>
    /// <param name="usrMsg">zpráva pro uživatele</param>
    /// <param name="origException">původní výjimka</param>
    public delegate void ErrorInput( string usrMsg , Exception origException );
}
