using System;

namespace DataImport.GeneralFileImport
{
	/// <summary>
	/// File-only importer that hands each selected file to a format-specific reader and gathers
	/// their previewed sessions.
	/// </summary>
	public class GeneralFileImport : ImportDataObject
	{
		public GeneralFileImport()
		{
			CanConnectViaUSB = false;
			CanConnectViaIrDA = false;
			CanConnectViaFile = true;
			CanConnectViaCOM = false;
			CanConnectViaANT = false;
			CanConnectViaBlueTooth = false;
			CanConnectViaTCPIP = false;
			CanConnectViaRegDevice = false; 
			COMPort = "COM1";
			
			this.DescrFile = GeneralFileImportResources.DescrFile;
			this.FileFilter = GeneralFileImportResources.FileFilter;
			
			this.devicetype				= enumDeviceType.GeneralFile;
			this.comm_interface	 		= enumCommInterface.File;
		}
		public override int Save()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override int DeleteRecords()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override int LoadRecords()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		private int nRecordId;

		/// <summary>
		/// Returns 0 on success, -1 when the interface is not File, and -2 when any session lacks a
		/// start date (not for a route import); sessions with dates are still kept in that case.
		/// </summary>
		public override int PreviewRecords(bool bIsRouteImport)
		{
			Records.Clear();
			
			int nRetVal = 0;
			if (comm_interface == enumCommInterface.File)
			{
			    nRecordId = 0;

				ImportDataObject import = null ;
			    foreach (string szFile in FilePath)
			    {
					// Matches the extension anywhere after the first character, not only at the
					// end, so "ride.fit.bak" is read as FIT. HST and TCX go to the same reader.
					if (szFile.ToUpper().IndexOf(".FIT") > 0)
					{
						import = new DataImport.Fit.OtherFITFile();
					}
					else if (szFile.ToUpper().IndexOf(".GPX") > 0)
					{
						import = new DataImport.Gpx.GPXFile() ;
					}	
					else if (szFile.ToUpper().IndexOf(".HST") > 0 || szFile.ToUpper().IndexOf(".TCX") > 0)
					{
						import = new DataImport.Garmin.Garmin() ;
					}
					else if (szFile.ToUpper().IndexOf(".KML") > 0)
					{
						import = new DataImport.KML.KMLFile() ;
					}
					else if (szFile.ToUpper().IndexOf(".HRM") > 0)
					{
						import = new DataImport.Polar.Polar() ;
					}
					else if (szFile.ToUpper().IndexOf(".BIN") > 0)
					{
						import = new DataImport.TalroDor.TalroDor() ;
					}
					else if (szFile.ToUpper().IndexOf(".PWX") > 0)
					{
						import = new DataImport.TrainingPeaks.TrainingPeaks() ;
					}
					else if (szFile.ToUpper().IndexOf(".C2D") > 0)
					{
						import = new DataImport.Suunto.Suunto();
					}
					else if (szFile.ToUpper().IndexOf(".LOG") > 0)
					{
						import = new DataImport.SonyLOG.SonyLogFile() ;
					}
					else if (szFile.ToUpper().IndexOf(".XML") > 0)
					{
						import = new DataImport.XML.XMLParser() ;
					}
					else
					{
						// Any file without a known extension aborts the whole preview, including
						// files not yet read.
						throw new Exception();
					}

					import.comm_interface = enumCommInterface.File;
					import.FilePath = new string[] { szFile };
			        import.TimeZone = TimeZone;

			        // A reader that returns non-zero contributes nothing, and no error is reported
			        // for it.
			        if (import.PreviewRecords(bIsRouteImport) == 0)
			        {
			            foreach (DataImportRecord rec in import.Records)
			            {
			                // Year 1 is DateTime.MinValue, the default for an unset date, so such
			                // sessions are excluded from Records; a route (KML, a course) needs no date.
			                if (rec.StartTime.Year == 1 && !bIsRouteImport)
			                    nRetVal = -2;
			                    else 
			                        Records.Add(rec);
			            }
			        }
			    }
			}
			else
				nRetVal = -1;

			return nRetVal;

		}
	}
}
