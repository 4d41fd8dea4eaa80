using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DataImport.Polar
{
    using Data;

    /// <summary>
    /// Organizuje rozhraní k Polar API.
    /// </summary>
    public class PolarControl
    {
        #region Všeobecně

		private static PolarControl instance;

		/// <summary>
		/// Jedináček.
		/// </summary>
		public static PolarControl Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PolarControl();
				}

				return instance;
			}
		}

		/// <summary>
		/// Uzavře spojení a uvolní instanci.
		/// </summary>
		public static void DisposeInstance()
		{
			if (instance != null)
			{
				// The connection closes before the reference is dropped, so the next Instance call
				// starts disconnected with empty state.
				instance.CloseConnection();
				instance = null;
			}

		}

		#endregion // Všeobecně

        /// <summary>
        /// Seznam souborů z monitoru.
        /// </summary>
        private List<PolarFile> files;

		/// <summary>
		/// Obecné nastavení připojení.
		/// </summary>
		private POLAR_SSET_GENERAL gSet;

		/// <summary>
		/// Informace o monitoru.
		/// </summary>
		private POLAR_SSET_MONITORINFO mntr;

		/// <summary>
		/// Informace o monitoru (důležité parametry).
		/// </summary>
		private PolarControl_MonitorData MyMntr;

		/// <summary>
		/// Handle rodičovského okna.
		/// </summary>
		private IntPtr hOwner;

        #region Stavy

		/// <summary>
		/// True, pokud jsou načteny informace o monitoru.
		/// </summary>
		private bool infoLoaded;

		/// <summary>
		/// True, pokud jsou načtena data o cvičeních.
		/// </summary>
        private bool dataLoaded;

        /// <summary>
        /// True, pokud je otevřeno připojení k monitoru.
        /// </summary>
		private bool isConnected;

		/// <summary>
		/// Typ připojení k monitoru.
		/// </summary>
		private PolarSettings_ConnectionType nPolarCommInterface;

		/// <summary>
		/// Port COM (pokud se použije).
		/// </summary>
		private string strCOMPort;

        #endregion // Stavy

        #region Properties

        /// <summary>
        /// Handle rodičovského okna, na které se zakazuje Focus.
        /// </summary>
        public IntPtr BlockedHwnd 
		{
			get { return hOwner; }
			set { hOwner = value; }
		}

		/// <summary>
		/// True, pokud je otevřeno připojení.
		/// </summary>
		public bool IsConnected
		{
			get { return isConnected; }
		}

		/// <summary>
		/// True, pokud jsou načteny informace o monitoru.
		/// </summary>
		public bool InfoLoaded
		{
			get { return infoLoaded; }
		}
		/// <summary>
		/// True, pokud jsou načtena data.
		/// </summary>
		public bool DataLoaded
		{
			get { return dataLoaded; }
		}

		/// <summary>
		/// Typ připojení.
		/// </summary>
        public PolarSettings_ConnectionType CommInterface
        {
			get { return nPolarCommInterface; }
			set { nPolarCommInterface = value; }
        }
		/// <summary>
		/// COM port přenosu dat.
		/// </summary>
		public string COMPort 
		{
			get { return strCOMPort; }
			set { strCOMPort = value; }
		}
		/// <summary>
		/// Soubory načtené z monitoru.
		/// </summary>
		public IList<PolarFile> Files 
		{
			get { return files; }
		}

        #endregion // Properties

        #region Inicializace

        /// <summary>
        /// Konstruktor, inicializuje všechny členy objektu.
        /// </summary>
        public PolarControl()
        {
            files		= new List<PolarFile>();
            gSet        = new POLAR_SSET_GENERAL();
			mntr		= new POLAR_SSET_MONITORINFO();
			MyMntr		= new PolarControl_MonitorData();
            hOwner      = new IntPtr();
        }

        #endregion  // Inicializace

        #region Destruktor

        /// <summary>
        /// Destruktor objektu, uvolňuje zdroje komunikace.
        /// </summary>
        ~PolarControl()
        {
            // Only an open link has anything to end; HRMCOM.dll is not called (nor an error
            // reported) from the finalizer thread otherwise.
            if (isConnected)
            {
                CloseConnection();
            }
        }

        #endregion // Destruktor

        #region Funkce vedoucí k navázání spojení s monitorem

        /// <summary>
        /// Otevře komunikaci s monitorem, pokud je již spojení navázáno, operace se 
		/// neprovede a je vrácena true.
        /// </summary>
        /// <returns>False pokud selže navázání spojení, 
        ///  true pokud se vše povede.</returns>
        public bool OpenConnection()
        {
            // Pokud je monitor již připojen, není třeba nic dělat.
            if (isConnected)
            {
                // An open connection is reused as is, so a new interface or port applies only
                // after CloseConnection.
                return true;
            }

            bool bSuccess = false;
            // If the interface matches none of the three cases below, this reset result becomes
            // the return value.
            bSuccess = PolarFncs.fnHRMCom_ResetIRCommunication(0);

            // COM2 usb virtual
            if (nPolarCommInterface == PolarSettings_ConnectionType.COM)
            {
                // The port name gets a trailing colon, so "COM2" is passed as "COM2:".
                bSuccess = PolarFncs.fnHRMCom_StartIRCommunication(
                    POLAR_PARAMS_STARTIR.HRMCOM_PARAM_SERIALPORT, (strCOMPort + ":").ToCharArray());
            }
            string strIR = "IR";
            // USB
            if (nPolarCommInterface == PolarSettings_ConnectionType.USB)
            {
                bSuccess = PolarFncs.fnHRMCom_StartIRCommunication(
                    POLAR_PARAMS_STARTIR.HRMCOM_PARAM_DIRECT_USB, null);
            }
            // IR
            if (nPolarCommInterface == PolarSettings_ConnectionType.IrDA)
            {
                bSuccess = PolarFncs.fnHRMCom_StartIRCommunication(
                    POLAR_PARAMS_STARTIR.HRMCOM_PARAM_IRDA, strIR.ToCharArray());
            }

            // Pokud nelze spojení navázat -> spojení se uzavře.
            if (!bSuccess)
            {
                // A failed start also resets files and the loaded flags.
                CloseConnection();
                return false;
            }

            isConnected = true;
            return true;
        }

		/// <summary>
		/// Zavře komunikaci s monitorem, resetuje proměnné, které uživatel využívá ke správě monitorů.
		/// </summary>
        public void CloseConnection()
        {
            try
            {
                // Any exception from ending communication is reported, and the state below is
                // reset regardless.
                PolarFncs.fnHRMCom_EndIRCommunication(0);
            }
            // Chyba při načítání knihovny HRMCOM.dll.
            catch (Exception ex)
            {
                Program.ProgramError("Polar.CloseConnection - Cannot find HRMCOM.dll library", ex);
            }

			// Reset monitorových proměnných
			isConnected = false;
			files.Clear();
			infoLoaded = false;
			dataLoaded = false;
        }

        #endregion // Funkce vedoucí k navázání spojení s monitorem

        #region Funkce pro získání a čtení dat

		/// <summary>
		/// Načte informace o monitoru.
		/// </summary>
        /// <returns>True pokud se povede, false pokud ne</returns>
        public bool LoadInfo()
        {
			// Není navázáno spojení
			if (!isConnected)
			{
				return false;
			}

			// Načtení info
            infoLoaded = false;
            gSet                        = new POLAR_SSET_GENERAL();
            gSet.iConnection            = 1;
            gSet.szDlgMsg               = PolarResources.PolarReadingInfo;
            gSet.bConnectionDlg         = true;
            gSet.hOwnerWnd              = hOwner;
			gSet.iMonitorID				= 0;
            // iSize is the unmanaged size of the structure passed to the library.
            gSet.iSize = System.Runtime.InteropServices.Marshal.SizeOf(gSet);
        	mntr                        = new POLAR_SSET_MONITORINFO();
        	
            // The dialog texts are set before ReadMonitorInfo so that its connection dialog uses
            // them.
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_ERRORS, PolarResources.PolarErrors);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_TITLE, PolarResources.PolarTitle);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_CANCEL, PolarResources.PolarCancel);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_NOANSWER, PolarResources.PolarNoAnswer);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_READING, PolarResources.PolarReadingData);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_RETRY, PolarResources.PolarRetry);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_STARTING, PolarResources.PolarStarting);
            PolarFncs.fnHRMCom_SetComText(POLAR_TXTSET.HRMCOM_TEXT_WRITING, PolarResources.PolarWriting);

			// Načtení selhalo
			if (PolarFncs.fnHRMCom_ReadMonitorInfo(ref gSet, ref mntr) == 0)
		    {
		        // After a failed read the connection is closed, so OpenConnection must be called
		        // again before retrying.
		        CloseConnection();
		        return false;
		    }

			// Nastavení MyMntr.
			MyMntr = new PolarControl_MonitorData();
			MyMntr.FileCount = mntr.iTotalFiles;
			// Free memory as a whole percentage, truncated by the int cast. For example, 3000 free
			// of 8000 total gives 37.5, stored as 37. A total of zero does not throw, because
			// float division yields infinity or NaN instead.
			MyMntr.iProcVolnehoMista = (int)((float)(mntr.iFreeMemoryInBytes) / ((float)(mntr.iTotalMemoryInBytes))*100);
			
			// iLowBattery is a bit mask: 1 is the monitor, 2 the chest strap, 4 the speed sensor.
			// For example, a value of 5 flags the monitor and the speed sensor but not the strap.
			Int32 tmpMntr = mntr.iLowBattery & 2; //Tělesná sonda
			if (tmpMntr == 2)
                { MyMntr.LowBateryPas = true; }
			else
                { MyMntr.LowBateryPas = false; }

			tmpMntr = mntr.iLowBattery & 4; //Rychlostní senzor
			if (tmpMntr == 4)
                { MyMntr.LowBaterySpeed = true; }
			else
                { MyMntr.LowBaterySpeed = false; }

			tmpMntr = mntr.iLowBattery & 1; //Vlastní monitor
			if (tmpMntr == 1)
			    {MyMntr.LowBateryMonitor = true; }
			else
                { MyMntr.LowBateryMonitor = false; }

			//Název monitoru
			MyMntr.MonitorType = PolarFncs.fnHRMCom_GetPolarHRMonitorName(
				mntr.iMonitorInUse, mntr.iMonitorSubModel);
			
			infoLoaded = true;
            return true;
        }
        /// <summary>
        /// Načte data z monitoru.
        /// </summary>
        /// <returns>True pokud se povede, false pokud ne</returns>
        public bool LoadData()
        {
			try
			{
				// Chyba, pokud je spojení ukončeno
				if (!isConnected)
				{
					return false;
				}

				// Načtení souborů
				dataLoaded = false;
				// If an exception occurs later, files may stay partly filled while dataLoaded
				// stays false.
				files.Clear();

				// Případy, kdy se musí použít XEdition funkce.
				if (mntr.iMonitorInUse == 36 ||
					mntr.iMonitorInUse == 37 ||
					mntr.iMonitorInUse == 38 ||
					mntr.iMonitorInUse == 33 ||
					mntr.iMonitorInUse == 35 ||
					mntr.iMonitorInUse == 34)
				{
					// For these monitor models each file is read on its own by index, with no bulk
					// read first. A file that fails to read is skipped rather than aborting, so
					// files can end up shorter than iTotalFiles.
					for (int i = 0; i < mntr.iTotalFiles; i++)
					{
						POLAR_EXERCISEFILE exe = new POLAR_EXERCISEFILE();

						// Chyba pří čtení.
						if (PolarFncs.fnHRMCom_GetExeFileInfoEx(hOwner, i, ref exe) == 0)
						{
							continue;
						}
						if (PolarFncs.fnHRMCom_ReadExerciseFile(hOwner, i, false) == 0)
						{
							continue;
						}

						PolarFile tmpFile = new PolarFile(exe, i);

						if (tmpFile.IsValid)
						{
							files.Add(tmpFile);
						}
					}
				}
				else
				{
				    // Chyba čtení.
					if (PolarFncs.fnHRMCom_ReadExercisesData(hOwner, false) == 0)
					{
                        // Only a failed bulk read drops the connection. CloseConnection also
                        // clears files and both loaded flags.
                        CloseConnection();
						return false;
					}

                    // This loop relies on the bulk read above having succeeded. GetExeFileInfo
                    // fetches entries by index only.
                    for (int i = 0; i < mntr.iTotalFiles; i++)
					{
						POLAR_EXERCISEFILE exe = new POLAR_EXERCISEFILE();
						
						// Chyba při čtení
						if (PolarFncs.fnHRMCom_GetExeFileInfo(i, ref exe) == 0)
						{
							continue;
						}

						// Invalid or skipped entries are not added, so CheckData will then report
						// a count mismatch.
						PolarFile tmpFile = new PolarFile(exe, i);

						// Přidání souboru
						if (tmpFile.IsValid)
						{
							files.Add(tmpFile);
						}
					}
				}

				dataLoaded = true;
				return true;
			}
			// Obecná chyba
			catch
			{
				// The connection stays open here, unlike when the bulk read fails.
				dataLoaded = false;
				return false;
			}
        }

		/// <summary>
		/// Vrátí strukturu informací o monitoru.
		/// </summary>
		/// <returns>Vrátí strukturu s informacemi o monitoru</returns>
		public PolarControl_MonitorData GetMonitorInfo()
		{
			// This is replaced on each successful LoadInfo. Before that, it is the empty instance
			// made in the constructor.
			return MyMntr;
		}

		/// <summary>
		/// Pokud je spojeno, vrátí true, pokud ne vyvolá Exception.
		/// </summary>
		/// <returns></returns>
		public bool CheckConnection()
		{
			if (!isConnected)
			{
				// This throws instead of returning false, so callers only ever see true.
				throw new Exception(PolarResources.NoConnection);
			}
			return true;
		}

		/// <summary>
		/// Pokud je spojeno a jsou načteny informace o monitoru, vrátí true, jinak vyvolá Exception.
		/// </summary>
		/// <returns></returns>
		public bool CheckInfo()
		{
			if (!CheckConnection())
			{
				return false;
			}
			if (!infoLoaded)
			{
				throw new Exception(PolarResources.NoInfo);
			}
			return true;
		}

		/// <summary>
		/// Pokud je spojeno a jsou načteny informace o monitoru a data o cvičení, vrátí 
		/// true, jinak vyvolá Exception.
		/// </summary>
		/// <returns></returns>
		public bool CheckData()
		{
			if (!CheckInfo())
			{
				return false;
			}
			if (!dataLoaded)
			{
				throw new Exception(PolarResources.NoData);
			}
			// Chyba získaných dat.
			if (Files.Count != MyMntr.FileCount)
			{
				// The count differs whenever a file was skipped or invalid during LoadData, or
				// removed by DeleteFile after LoadInfo ran.
				throw new Exception(PolarResources.WrongData);
			}
			return true;
		}

        #endregion // Funkce pro získání a čtení dat.

        #region Funkce pro mazání dat

        /// <summary>
        /// Smaže daný soubor z monitoru a odstraní ho ze seznamu souborů.
        /// </summary>
        /// <param name="file">Který soubor.</param>
        /// <returns>True ~ úspěch.</returns>
        public bool DeleteFile(PolarFile file)
        {
            // The file must be one held in files, typically taken from Files after LoadData.
            if (!files.Contains(file))
            {
                throw new ArgumentException("Nezname ExerciseInfo.");
            }
			
			gSet = new POLAR_SSET_GENERAL();
			gSet.szDlgMsg = PolarResources.PolarDeleting;
            gSet.iConnection = 1;
            gSet.bConnectionDlg = true;
            gSet.hOwnerWnd = hOwner;
			gSet.iSize = System.Runtime.InteropServices.Marshal.SizeOf(gSet);
			gSet.iMonitorID = 0;

			// The file leaves the list before the watch is asked to delete it, so it stays removed
			// even if the command returns false. MyMntr.FileCount is not lowered here.
			files.Remove(file);
			// The recording is identified by its date, time and time mode, not by its list index.
			return PolarFncs.fnHRMCom_SendFileDeleteCommand(ref gSet, -2, file.PolarData.iDate,
				file.PolarData.iTime, file.PolarData.bUSTimeMode);
        }


        #endregion // Funkce pro mazání dat

    }
}
