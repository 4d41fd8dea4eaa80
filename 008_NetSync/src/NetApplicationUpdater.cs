/*
 * Downloads an application update in consecutive segments through the shared operation queue and
 * writes each segment into a temporary install file. The constructor takes the pending update from
 * NetSynchronization, deletes any stale install file and queues a NetApplicationUpdateOperation
 * for segment 0. Each time a segment finishes, operation_Finished writes its bytes at that
 * segment's offset. It then either queues the next segment and raises OnProgress or, once the
 * expected size is reached, raises OnFinished. Storno also ends with OnFinished, so listeners must
 * check FinishedWithError.
 */
using System;
using NetSync.Operations;
using System.IO;

namespace NetSync {
    public class NetApplicationUpdater {
        private bool finished = false;
        private bool error = false;
        private NetApplicationUpdateOperation operation = null;
        private ApplicationUpdateInfo updateInfo = null;
        private NetSynchronization sync = null;        

        public delegate void NetApplicationUpdaterAction(NetApplicationUpdater u);
        private bool finishLock = false;

        //events
        public event NetApplicationUpdaterAction OnFinished;
        public event NetApplicationUpdaterAction OnProgress;

        /// <summary>
        /// Ignored once finished. Otherwise it stops the pending segment and clears operation, so
        /// operation_Finished drops any late Finished callback.
        /// </summary>
        public void Storno() {
            if(finished) {
                return;
            }
            if(operation != null) {
                operation.ManualStop();
                operation = null;
            }
            finished = true;
            error = true;
            //lets call listeners                   
            if(OnFinished != null) {
                OnFinished(this);
            }
        }

        public FileInfo InstallFile {
            get {
                return new FileInfo(String.Format("{0}\\update_{1}.tmp",GetUpdateDirectory(),updateInfo.Version));
            }
        }

        public static string GetUpdateDirectory() {
            return (Data.Utils.GetDataPath()) + "\\updates";
        }

        public bool Finished {
            get {
                return finished;
            }
        }

        public bool FinishedWithError {
            get {
                return error;
            }
        }

        public NetApplicationUpdater(NetSynchronization s) {
            sync = s;
            updateInfo = s.UpdateInfo;

            //delete old install file if exists
            if(updateInfo != null && InstallFile.Exists) {
                // Deleting the old file first matters because segments are written at fixed
                // offsets into whatever file exists. A failed delete is ignored.
                try {
                    InstallFile.Delete();
                } catch {}
            }

            // With no pending update, the updater is finished with error from the start and raises
            // no event, so callers should test Finished before waiting.
            if(updateInfo == null) {
                //update seems to be done or irelevant
                finished = true;
                error = true;                
                return;
            }

            operation = new NetApplicationUpdateOperation(updateInfo.UpdateID,0);
            operation.Finished += new NetOperationAction(operation_Finished);
            sync.Operations.Add(operation);
        }

        /// <summary>
        /// While a segment is pending, this counts all earlier segments: pending segment 3 gives 3
        /// × 524,288 = 1,572,864 bytes. After a successful finish it is the full update size;
        /// otherwise it is 0.
        /// </summary>
        public long DownloadedSize {
            get {
                if(operation == null) {
                    if(finished & (!error)) {
                        return updateInfo.Size;
                    } else {
                        return 0;
                    }
                } else {
                    return operation.SegmentNumber * 512 * 1024;
                }
            }
        }

        public ApplicationUpdateInfo UpdateInfo {
            get {
                return updateInfo;
            }
        }


        /// <summary>
        /// finishLock blocks a nested call while one segment is being handled. The null check drops
        /// callbacks that arrive after Storno or after completion.
        /// </summary>
        private void operation_Finished(NetOperation op) {
            if(finishLock) return;
            if(operation == null) return;

            finishLock = true;

            if(op.IsError) {
                finished = true;
                error = true;
                if(OnFinished != null) {
                    OnFinished(this);
                }
                finishLock = false;
                return;
            }


            //lets write downloaded stream into file
            //try it 5 times with pause
            FileInfo write = InstallFile;
            // Length is taken before this segment is written, which is why the completion test
            // below adds the segment's own length.
            long fileSize = 0;
            if(write.Exists) {
                fileSize = write.Length;
            } else {
                if(!write.Directory.Exists) {
                    write.Directory.Create();
                }
                //fileSize already set to 0
            }
            //int to counter attempts to rewite data into file
            int rewriteCounter = 5;
            // Five attempts in all. The first four failures wait 5 seconds and retry, and the
            // fifth reports through Program.ProgramError and finishes with error.
            while(rewriteCounter > 0) {
                //we need to try it because file could be not accessable for a write - eg. it's running or something like that
                FileStream fs = null;
                BinaryWriter bw = null;
                try {

                    fs = new FileStream(write.FullName,FileMode.OpenOrCreate,FileAccess.Write,FileShare.Write);
                    // The offset is SegmentNumber × 524,288 bytes, so segment 2 lands at 1,048,576
                    // regardless of the current file length.
                    fs.Seek(operation.SegmentNumber * 1024L * 512L,SeekOrigin.Begin);
                    bw = new BinaryWriter(fs);
                    bw.Write(operation.Result);

                } catch(Exception ew) {
                    if(rewriteCounter <= 1) {
                        Program.ProgramError(new ApplicationException("error during writing downloaded data into file" + write.FullName,ew));
                        error = true;
                        finished = true;
                        if(OnFinished != null) {
                            OnFinished(this);
                        }
                        finishLock = false;
                        return;
                    } else {
                        rewriteCounter--;
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }
                } finally {
                    if(bw != null)
                        bw.Close();

                    bw = null;

                    if(fs != null) {
                        fs.Close();
                        fs.Dispose();
                        fs = null;
                    }

                }
                break; //break out of loop



            }
            // Example: with Size 1,200,000, segment 2 written to a 1,048,576-byte file with
            // 151,424 bytes gives 1,200,000, so the download completes. A smaller sum queues
            // segment 3.
            if(fileSize + operation.Result.Length >= updateInfo.Size) { //test whole size of the file
                error = false;
                finished = true;
                operation = null;
                if(OnFinished != null) {
                    OnFinished(this);
                }
                finishLock = false;
                return;
            } else {
                //create another operation for another segment
                operation = new NetApplicationUpdateOperation(updateInfo.UpdateID,operation.SegmentNumber + 1);
                // Subscribing the same handler to each new operation is what chains the segments:
                // every completion queues the next.
                operation.Finished += new NetOperationAction(operation_Finished);
                sync.Operations.Add(operation); //we dont need to run it - operation manager manage it allone
                if(OnProgress != null) {
                    OnProgress(this);
                }
                finishLock = false;
                return;
            }
        }
    }
}
