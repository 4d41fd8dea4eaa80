namespace Data.Record
{
    /// <summary>
    /// Defines possible result status 
    /// </summary>
    public enum RecordSendErrorReason
    {
        /// <summary>
        /// Předání bylo v pořádku
        /// </summary>
        Success,

        /// <summary>
        /// Neznámý problém
        /// </summary>
        Unknown,

        /// <summary>
        /// Chyba při komunikaci s proxy serverem
        /// </summary>
        ProxyServerError,

        /// <summary>
        /// Záznam se překrývá s jinou jízdou
        /// </summary>
        OverCovering,

        /// <summary>
        /// Špatné heslo - Server Vrací 401
        /// </summary>
        UserPasswordIncorrect,

        /// <summary>
        /// User neexistuje na USER serveru
        /// </summary>
        UserNotExist,

        /// <summary>
        /// Budouci záznam
        /// </summary>
        FutureRecord,

        /// <summary>
        /// Uživatel není v seznamu
        /// </summary>
        UserNotInList
    }
}
