namespace Data
{
    /// <summary>
    /// Predstavuje možné akce pro spuštění prohlížeče na serveru
    /// </summary>
    public enum EvriNiaURLAction
    {
        /// <summary>
        /// URL na deník 
        /// </summary>
        diary = 1,

        /// <summary>
        /// URL na editaci
        /// </summary>
        edit = 2,

        /// <summary>
        /// Registrace a událost je odchycena a budou stažena data s Universálního serveru
        /// </summary>
        phaseLoged = 3,

        /// <summary>
        /// Registrace a událost je jen předána na univerzální server bez odchycení
        /// </summary>
        phaseNonLoged = 4,

        /// <summary>
        /// Nákup nebo prodloužení licence
        /// </summary>
        BuyOrExtendLicence = 5,

        /// <summary>
        /// Renew Licence
        /// </summary>
        RenewLicence = 6,

    }
}
