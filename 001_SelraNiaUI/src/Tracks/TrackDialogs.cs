/*
 * Turns track transfer result codes into resource strings and shows an error dialog when a
 * transfer fails. The four lookup methods each map one result enum to either a failure sentence or
 * a help text. TrackTransfareFailedDialog uses the controller's Direction to choose the download
 * or upload pair. It builds the dialog text from a formatted first part with the track name,
 * followed by the matching second part, and shows the dialog owned by the main form.
 */
using System.Windows.Forms;
using Device;
using NetSync;
using NetSync.Operations;
using SelraNia.UI.Dialog;


namespace SelraNia.UI.Tracks
{
	/// <summary>
	/// Miscellaneous dialog boxes related to tracks
	/// </summary>
	public static class TrackDialogs
	{
		/// <summary>
		/// Generate the download track error text from the error
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		public static string GetDownloadFilePartResultText(NetGetTrackFilePartResultType res)
		{
			// Several codes share one message here: both server read codes give the server error
			// text, and the two store codes and TrackDoesNotExist give the store error text.
			switch (res)
			{
				case NetGetTrackFilePartResultType.ServerReadError:
				case NetGetTrackFilePartResultType.ServerReadException:
					return Resource.TrackDownloadFailTextPart2_ServerError;
				case NetGetTrackFilePartResultType.ServerStoreError:
				case NetGetTrackFilePartResultType.ServerStoreException:
				case NetGetTrackFilePartResultType.TrackDoesNotExist:
					return Resource.TrackDownloadFailTextPart2_ServerStoreError;
				case NetGetTrackFilePartResultType.LocalSaveError:
					return Resource.TrackDownloadFailTextPart2_LocalSave;
				case NetGetTrackFilePartResultType.LockError:
					return Resource.TrackDownloadFailTextPart2_Locked;
				case NetGetTrackFilePartResultType.ServerNotActivated:
					return Resource.TrackDownloadFailTextPart2_Deactivated;
				case NetGetTrackFilePartResultType.ServerLogError:
					return Resource.TrackDownloadFailTextPart2_ServerLogError;
			}
			// A code not listed above returns null; when the caller concatenates it, C# treats
			// null as an empty string, so the dialog text ends after the first part.
			return null;
		}

		/// <summary>
		/// Generate the download track error help text from the error
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		public static string GetDownloadFilePartResultHelpText(NetGetTrackFilePartResultType res)
		{
			// The case groups match GetDownloadFilePartResultText exactly, so a failure sentence
			// and its help text always describe the same case; changing one switch without the
			// other would pair mismatched messages.
			switch (res)
			{
				case NetGetTrackFilePartResultType.ServerReadError:
				case NetGetTrackFilePartResultType.ServerReadException:
					return Resource.TrackDownloadFailHelpServerError;
				case NetGetTrackFilePartResultType.ServerStoreError:
				case NetGetTrackFilePartResultType.ServerStoreException:
				case NetGetTrackFilePartResultType.TrackDoesNotExist:
					return Resource.TrackDownloadFailHelpServerStoreError;
				case NetGetTrackFilePartResultType.LocalSaveError:
					return Resource.TrackDownloadFailHelpLocalSave;
				case NetGetTrackFilePartResultType.LockError:
					return Resource.TrackDownloadFailHelpLocked;
				case NetGetTrackFilePartResultType.ServerNotActivated:
					return Resource.TrackDownloadFailHelpDeactivated;
				case NetGetTrackFilePartResultType.ServerLogError:
					return Resource.TrackDownloadFailHelpServerLogError;
			}
			return null;
		}

		/// <summary>
		/// Generate the upload track error text from the error
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		public static string GetUploadFilePartResultText(NetSetTrackFilePartResultType res)
		{
			// Unlike the download mapping, each upload code here has its own message, with no
			// grouped cases.
			switch (res)
			{
				case NetSetTrackFilePartResultType.WriteFileError:
					return Resource.TrackUploadFailTextPart2_WriteFIle;
				case NetSetTrackFilePartResultType.Error:
					return Resource.TrackUploadFailTextPart2_GeneralError;
				case NetSetTrackFilePartResultType.NetLockWasReleased:
					return Resource.TrackUploadFailTextPart2_LockReleased;
				case NetSetTrackFilePartResultType.NetServerNotActivated:
					return Resource.TrackUploadFailTextPart2_Deactivated;
				case NetSetTrackFilePartResultType.NetTrackNotExist:
					return Resource.TrackUploadFailTextPart2_TrackNotExist;
				case NetSetTrackFilePartResultType.LogError:
					return Resource.TrackUploadFailTextPart2_LogError;
				case NetSetTrackFilePartResultType.ConnectionError:
					return Resource.TrackUploadFailTextPart2_ConnectionError;
				case NetSetTrackFilePartResultType.LocalSaveProblem:
					return Resource.TrackUploadFailTextPart2_LocalSaveProblem;
			}
			return null;
		}

		/// <summary>
		/// Generate the upload track error help text from the error
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		public static string GetUploadFilePartResultHelpText(NetSetTrackFilePartResultType res)
		{
			// The cases must stay in step with GetUploadFilePartResultText so that text and help
			// refer to the same upload failure.
			switch (res)
			{
				case NetSetTrackFilePartResultType.WriteFileError:
					return Resource.TrackUploadFailHelpText_WriteFIle;
				case NetSetTrackFilePartResultType.Error:
					return Resource.TrackUploadFailHelpText_GeneralError;
				case NetSetTrackFilePartResultType.NetLockWasReleased:
					return Resource.TrackUploadFailHelpText_LockReleased;
				case NetSetTrackFilePartResultType.NetServerNotActivated:
					return Resource.TrackUploadFailHelpText_Deactivated;
				case NetSetTrackFilePartResultType.NetTrackNotExist:
					return Resource.TrackUploadFailHelpText_TrackNotExist;
				case NetSetTrackFilePartResultType.LogError:
					return Resource.TrackUploadFailHelpText_LogError;
				case NetSetTrackFilePartResultType.ConnectionError:
					return Resource.TrackUploadFailHelpText_ConnectionError;
				case NetSetTrackFilePartResultType.LocalSaveProblem:
					return Resource.TrackUploadFailHelpText_LocalSaveProblem;
			}

			// Codes not listed fall through to null, as in the other lookups.
			return null;
		}
		
		/// <summary>
		/// Display an error message if the track transfer failed
		/// </summary>
		/// <param name="controller"></param>
		public static void TrackTransfareFailedDialog(NetTrackTransfareControl controller)
		{
			//Dont's show an error message if the file transfare was stopped by the user!
			if (controller.Stopped) return;

			// Any Direction other than Download takes the upload branch, which reads UploadResult
			// instead of DownloadResult.
			if (controller.Direction == TransfareDirection.Download)
			{
				RENVEVIADialogInfo info = new RENVEVIADialogInfo();
				info.DialogTitle = Resource.TrackDownloadFailTitle;
				// The dialog's DialogTitle and the form caption Text both get the same title
				// string.
				info.Text = Resource.TrackDownloadFailTitle;
				
				// Track takes precedence over TrackNet; if both are null, trackName stays null and
				// string.Format puts empty text in the placeholder.
				string trackName = null;

				if (controller.Track != null)
				{
					trackName = controller.Track.Name;
				}
				else if (controller.TrackNet != null)
				{
					trackName = controller.TrackNet.Name;
				}
				
				// For LockError, the text is part one with the track name, followed directly by
				// the locked-track sentence; no separator is added between the two parts.
				info.DialogText = string.Format(Resource.TrackDownloadFailTextPart1, trackName) + GetDownloadFilePartResultText(controller.DownloadResult);
				
				info.DialogHelpText = GetDownloadFilePartResultHelpText(controller.DownloadResult);
				// ShowDialog blocks until the user closes the box; the main form is then focused
				// and raised so it becomes the active window again.
				info.ShowDialog(Program.MainForm);
				Program.MainForm.Focus();
				Program.MainForm.BringToFront();
			}
			else
			{
				RENVEVIADialogInfo info = new RENVEVIADialogInfo();
				info.DialogTitle = Resource.TrackUploadFailTitle;
				info.Text = Resource.TrackUploadFailTitle;
				
				string trackName = null;
				if (controller.Track != null)
				{
					trackName = controller.Track.Name;
				}
				else if (controller.TrackNet != null)
				{
					trackName = controller.TrackNet.Name;
				}

				// Same composition as the download branch, but it uses the upload resources and
				// the controller's UploadResult.
				info.DialogText = string.Format(Resource.TrackUploadFailTextPart1, trackName) + GetUploadFilePartResultText(controller.UploadResult);
				info.DialogHelpText = GetUploadFilePartResultHelpText(controller.UploadResult);
				info.ShowDialog(Program.MainForm);
				Program.MainForm.Focus();
				Program.MainForm.BringToFront();
			}
		}
	}
}
