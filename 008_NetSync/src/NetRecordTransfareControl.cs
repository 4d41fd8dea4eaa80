/*
 * Follows the upload of one training record as a chain of NetUploadRecordOperation steps queued on
 * a NetSynchronization. One constructor builds and queues the first step from a record and its
 * user's password. The other attaches to a step that already exists and finds the record by that
 * step's file path. Every finished step comes back to operation_Finished, which queues the next
 * segment, retries a failed step or ends the transfer. When the transfer ends, the record is moved
 * to SentItems or ErrorItems and onFinished is raised. Finished, Error, ErrorType and Progress
 * report that shared state to callers.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using NetSync.Operations;
using NetSync.RENVEVIAService;
using Training;
using Data.Record;
using Data.Track;
using Data.User;
using Data.NetTraining;
using Data.NetTraining.NetProfileRide;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Net.Json;

namespace NetSync {
	public class NetRecordTransfareControl {
		/// <summary>
		/// operation_Finished chooses one of these values from the server's return code; None is
		/// set when the upload succeeds.
		/// </summary>
		public enum NetRecordTransfareControlErrorType { None, Log, General, Covering, Parsing, PartNotExist, PasswordOrUserIncorrect, UserNotExist, LocalStoreProblem, FutureRecord }
		public delegate void NetRecordTransfareControlAction(NetRecordTransfareControl t);
		public event NetRecordTransfareControlAction onFinished;

		/// <summary>
		/// 524288 bytes per segment; Progress multiplies the segment index by this to estimate how
		/// many bytes have been sent.
		/// </summary>
		public const long UploadRecordData_SEGMENT_SIZE = 1024 * 512;
		private NetSynchronization sync = null;
		private TrainingRecord record = null;
		private NetUploadRecordOperation operation = null;
		/// <summary>
		/// One delegate instance is kept so that the same handler can be removed with -= after each
		/// step reports back.
		/// </summary>
		private NetOperationAction finishOpHandler;
		/// <summary>
		/// Once set, later results are ignored in operation_Finished, so the record is never stored
		/// twice.
		/// </summary>
		private bool finished = false;
		private bool error = false;
		private NetRecordTransfareControlErrorType errorType = NetRecordTransfareControlErrorType.None;

		public NetRecordTransfareControl() {
			finishOpHandler = new NetOperationAction(operation_Finished);
		}

		public long RecordSize {
			get {
				// Gives 0 when there is no record or no file on disk, which keeps Progress from
				// dividing by zero.
				if (record == null) return 0;
				FileInfo file = new FileInfo(record.FilePath);
				if (!file.Exists) return 0;
				return file.Length;
			}
		}

		public double Progress {
			get {
				long fileSize = RecordSize;
				if (fileSize <= 0 || operation == null) {
					return 0;
				}
				// Example: SegmentIndex 2 with a 2,000,000 byte file gives 2 * 524288 / 2000000,
				// about 0.52.
				return ((double)(operation.SegmentIndex * UploadRecordData_SEGMENT_SIZE)) / ((double)RecordSize);
			}
		}

		public NetRecordTransfareControlErrorType ErrorType {
			get {
				return errorType;
			}
		}

		public bool Error {
			get {
				return error;
			}
		}

		public bool Finished {
			get {
				return finished;
			}
		}

		public NetRecordTransfareControl(TrainingRecord r, NetSynchronization s, UsersManager userManager)
			: this() {
			// When s is null or the user is not found, no operation is created, so Progress stays
			// 0 and onFinished is never raised.
			if (s == null) return;
			sync = s;
			record = r;
			User user = userManager.GetUserByUserName(r.UserNick);
			if (user == null) return;

			// A start time that is not Local is converted to local time and then moved back by
			// TimeZone hours; with TimeZone 2, two hours are subtracted.
			if (record.RecordStart.Kind != DateTimeKind.Local) {
				record.RecordStart = record.RecordStart.ToLocalTime();
				record.RecordStart = record.RecordStart.AddHours(record.TimeZone * -1);
			}

			// The password of the local user goes with every step and is copied into each retry or
			// follow-up step.
			operation = new NetUploadRecordOperation(r, user.Password);
			operation.Finished += finishOpHandler;
			sync.Operations.Add(operation);
		}

		public TrainingRecord Record {
			get {
				return this.record;
			}
		}

		public NetRecordTransfareControl(NetSynchronization s, TrainingRecordManager recManager, NetUploadRecordOperation op) : this() {
			operation = op;
			record = recManager.GetRecordByFilePath(op.FilePath);
			sync = s;
			// A record missing from the local store ends the control at once, before it
			// subscribes, so onFinished is not raised for it.
			if (record == null) {
				finished = true;
				error = true;
				errorType = NetRecordTransfareControlErrorType.LocalStoreProblem;
				return;
			}

			if (record.RecordStart.Kind != DateTimeKind.Local) {
				record.RecordStart = record.RecordStart.ToLocalTime();
				record.RecordStart = record.RecordStart.AddHours(record.TimeZone * -1);
			}

			op.Finished += finishOpHandler;
		}

		private void operation_Finished(NetOperation op) {
			NetUploadRecordOperation operation = op as NetUploadRecordOperation;
			// The handler is removed before anything else, so each step reports only once; any new
			// step gets its own subscription below.
			op.Finished -= finishOpHandler;
			if (operation == null) return;
			if (finished) return;
			if (op.IsError) {
				// A result code other than -1 on a failed call ends the upload for good and keeps
				// the record as ErrorItems with a reason. A missing result or -1 falls through to the
				// retry path below.
				if ((operation.Result != null) && (operation.Result.returnCode != -1)) {
					switch (operation.Result.returnCode) {
						case -3:
							errorType = NetRecordTransfareControlErrorType.General;
							record.SendErrorReason = RecordSendErrorReason.Unknown;
							break;
						case -1:
							errorType = NetRecordTransfareControlErrorType.Log;
							record.SendErrorReason = RecordSendErrorReason.Unknown;
							break;
						case -2:
							errorType = NetRecordTransfareControlErrorType.Covering;
							record.SendErrorReason = RecordSendErrorReason.OverCovering;
							break;
						case -5:
							errorType = NetRecordTransfareControlErrorType.Parsing;
							record.SendErrorReason = RecordSendErrorReason.Unknown;
							break;
						case -7:
							errorType = NetRecordTransfareControlErrorType.PartNotExist;
							record.SendErrorReason = RecordSendErrorReason.Unknown;
							break;
						case -4:
							errorType = NetRecordTransfareControlErrorType.PasswordOrUserIncorrect;
							record.SendErrorReason = RecordSendErrorReason.UserPasswordIncorrect;
							break;
						case -6:
							errorType = NetRecordTransfareControlErrorType.UserNotExist;
							record.SendErrorReason = RecordSendErrorReason.UserNotExist;
							break;
						case -8:
							errorType = NetRecordTransfareControlErrorType.FutureRecord;
							record.SendErrorReason = RecordSendErrorReason.FutureRecord;
							break;
					}

					error = true;
					finished = true;

					if (record != null)
						record.Delete();
					// Delete runs before SaveAs, so the record ends up stored only in the
					// ErrorItems store.
					record.SaveAs(TrainingRecord.TrainingRecordStoreType.ErrorItems);
					if (onFinished != null) onFinished(this);
					return;
				}
				// The retry limit is reached at the fourth failed attempt (0 to 3). The record is
				// kept as ErrorItems with Unknown as its reason.
				if (operation.TransfareAttemp >= 3) {
					error = true;
					finished = true;
					if (record != null)
						record.Delete();
					record.SendErrorReason = RecordSendErrorReason.Unknown;
					record.SaveAs(TrainingRecord.TrainingRecordStoreType.ErrorItems);
					if (onFinished != null) onFinished(this);
					return;
				}
				// The retry is a new operation that keeps the same SegmentIndex and PartID, so the
				// upload resumes at the failed segment, with the attempt count one higher.
				this.operation = new NetUploadRecordOperation(record, operation.Password);
				this.operation.Finished += finishOpHandler;
				this.operation.SegmentIndex = ((NetUploadRecordOperation)op).SegmentIndex;
				this.operation.PartID = ((NetUploadRecordOperation)op).PartID;
				this.operation.TransfareAttemp = ((NetUploadRecordOperation)op).TransfareAttemp + 1;
				sync.Operations.Add(this.operation);
				// Recertificate is called on the sync object after the retry has been queued.
				sync.Recertificate();
				return;
			}
			// A return code of 0 means the whole record was accepted, so it is saved as SentItems
			// with the Success reason.
			if (operation.Result.returnCode == 0) {
				finished = true;
				errorType = NetRecordTransfareControlErrorType.None;
				error = false;
				if (record != null)
					record.Delete();
				record.SendErrorReason = RecordSendErrorReason.Success;
				record.SaveAs(TrainingRecord.TrainingRecordStoreType.SentItems);
				if (onFinished != null) onFinished(this);
				// The net track list is refreshed only for records with a positive TrackRating,
				// and only after onFinished has run.
				if (record.TrackRating > 0) {
					sync.UpdateNetTrackList();
				}
			} else if (operation.Result.returnCode == 1) {
				this.operation = new NetUploadRecordOperation(record, operation.Password);
				this.operation.Finished += finishOpHandler;
				this.operation.SegmentIndex = ((NetUploadRecordOperation)op).SegmentIndex + 1;
				this.operation.PartID = operation.Result.returnID;
				sync.Operations.Add(this.operation);
			}
		}
	}
}
