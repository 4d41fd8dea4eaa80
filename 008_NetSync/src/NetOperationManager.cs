/*
 * Keeps the queue of network operations as a sorted list. Each added operation is initialized with
 * the service proxy and subscribed to through its Started, Finished and PausedStatusChange events,
 * which are re-raised to the manager's own listeners. A single running flag follows the last
 * Started or Finished event and gates RunningOperation. ClearFinishOperations is meant to be
 * called repeatedly: it runs CallFinish on finished operations, then removes and disposes them.
 * ClearHotOperations drops idle operations whose HotOperation is true.
 */
using System;
using System.Collections.Generic;

namespace NetSync {
    /// <summary>
    /// Manage collection of operations
    /// Every single operation could be runned only once
    /// It implemenrs only one operation could be running in one time - but it can be easilly changed by changing line with "running" variable
    /// it will manage individual operation actions (started, finished)
    /// </summary>
    public class NetOperationManager : List<NetOperation> {
        /// <summary>
        /// The three handlers are created once and kept, so Remove can unsubscribe the same
        /// delegate instances that Add subscribed.
        /// </summary>
        public NetOperationManager(RENVEVIAService.RENVEVIAService s) {
            service = s;
            handlerStart = new NetOperationAction(op_Started);
            handlerFinish = new NetOperationAction(op_Finished);
            handlerPauseChange = new NetOperationAction(op_PausedStatusChange);
        }

        public event NetOperationAction onOperationAdded;
        public event NetOperationAction onOperationRemoved;
        public event NetOperationAction onOperationStarted;
        public event NetOperationAction onOperationFinish;
        public event NetOperationAction onOperationPauseStatusChange;

        /// <summary>
        /// add new operation defined as <paramref name="op"/>
        /// </summary>
        /// <param name="op"></param>
        public void Add(NetOperation op) {
            // Null, duplicate and already finished operations are ignored without an event.
            // Initialize runs before subscribing, and the whole list is re-sorted with
            // NetOperationSorter on every add, so index positions are not stable. Add hides
            // List.Add, so this handling applies only to calls made through a NetOperationManager
            // reference.
            if(op == null) {
                return;
            }
            if(Contains(op)) {
                return;
            }
            if(op.IsFinished) {
                return;
            }

            op.Initialize(service);
            base.Add(op);
            //op is initialized - dont add operation to webservice
            op.Finished += handlerFinish;
            op.Started += handlerStart;
            op.PausedStatusChange += handlerPauseChange;

            //we need to sort manager
            this.Sort(new NetOperationSorter());

            if(onOperationAdded != null) {
                onOperationAdded(op);
            }
        }

        private void op_PausedStatusChange(NetOperation op) {
            if(onOperationPauseStatusChange != null) {
                onOperationPauseStatusChange(op);
            }
        }

        //handling Events
        private void op_Started(NetOperation op) {
            // running is a single flag, not a count: a Finished event from any operation clears it
            // even if another operation has started.
            running = true;
            if(onOperationStarted != null) {
                onOperationStarted(op);
            }
        }
        private void op_Finished(NetOperation op) {
            running = false;
            if(onOperationFinish != null) {
                onOperationFinish(op);
            }
        }

        /// <summary>
        /// remove operation defined as <paramref name="op"/>
        /// it will dispose operation (use only you are rewriting finishing when finish occuring)
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public bool Remove(NetOperation op) {
            // Returns false with no event if the operation is not listed. The operation is
            // unsubscribed and disposed before onOperationRemoved fires, so listeners receive an
            // operation that is already disposed.
            if(this.Contains(op) == false) {
                return false;
            }
            base.Remove(op);
            //remove listeners
            op.Started -= handlerStart;
            op.Finished -= handlerFinish;
            op.PausedStatusChange -= handlerPauseChange;

            //collect to garbage
            op.Dispose();

            if(onOperationRemoved != null) {
                onOperationRemoved(op);
            }
            return true;
        }

        public NetOperation RunningOperation {
            get {
                // A false flag returns null without scanning. When the flag is set, the first
                // running operation in sort order is returned.
                if(running == false) {
                    return null;
                }
                //there is running operation, return it
                foreach(NetOperation op in this) {
                    if(op.IsRunning) {
                        return op; //break the cycle
                    }
                }
                return null;
            }
        }

        public void ClearHotOperations() {
            // Iterates over a copy because Remove changes the list during the loop.
            NetOperation[] lstArray = new NetOperation[this.Count];
            this.CopyTo(lstArray,0);
            foreach(NetOperation op in lstArray) {
                if(op.HotOperation && !op.IsRunning) {
                    this.Remove(op);
                }
            }
        }

        /// <summary>
        /// Ma by byt volano ve smycce, to smaze operace, ktern je treba smazat
        /// a vola na nich exit funkci
        /// to by mela  udrzet manager v poradku
        /// </summary>
        public void ClearFinishOperations() {
            // threadSaveAlert keeps an overlapping call out of phase 1 while it runs. It is
            // cleared again before CallFinish, so later phases may overlap with another pass.
            if(threadSaveAlert) {
                return;
            }
            threadSaveAlert = true;
            NetOperation[] lstArray = new NetOperation[this.Count];
            this.CopyTo(lstArray,0);


            //ctyrko-faze upravy
            //1. vlozeni novych do pendingu na provedeni akce
            //První fáze presunu z collections na call pending collections
            //není potřeba thread save - dělá se to za chodu
            System.Collections.Generic.List<NetOperation> newPending = new System.Collections.Generic.List<NetOperation>();
            foreach(NetOperation op in lstArray) {
                // finishCalling marks operations already taken by a pass that is still in
                // progress, so an overlapping pass does not pick the same operation twice.
                if(!finishCalling.Contains(op)) {
                    //operation nebyla wolan jeste
                    newPending.Add(op);
                    finishCalling.Add(op);
                }
            }

            //2. volani exit fce některé  ze tříd se oběví bug - nekončí databázové transakce nebo se něco tim podobným - není v dokumnetaci
            threadSaveAlert = false;
            foreach(NetOperation op in newPending) {
                // Every finished operation gets CallFinish before any is removed. An operation
                // that is not finished stays in the list and is released from finishCalling for a
                // later pass.
                if(op.IsFinished) {
                    op.CallFinish();
                }
            }
            //3. odstaněn operací - asynchroni operace se mohou dělat dál na pozadí
            foreach(NetOperation op in newPending) {
                if(op.IsFinished) {
                    Remove(op);
                }
                //nezáležo jestli operace neskončila. operace ale nemuseji byt hotovy
                finishCalling.Remove(op);
            }

        }

        /// <summary>
        /// signgalizující zda probíhá nějaká operace
        /// </summary>
        public bool IsOperationRunning {
            // Unlike RunningOperation, this scans every operation regardless of the running flag.
            get {
                foreach(NetOperation o in this) {
                    if(o.IsRunning) return true;
                }
                return false;
            }
        }


        //privates
        RENVEVIAService.RENVEVIAService service = null;
        NetOperationAction handlerStart;
        NetOperationAction handlerFinish;
        NetOperationAction handlerPauseChange;
        private bool threadSaveAlert = false; // pro thread safe volani signalu

        //pro eliminaci chyby u zasekavani
        private System.Collections.Generic.List<NetOperation> finishCalling = new System.Collections.Generic.List<NetOperation>();

        private bool running = false;
    }
}
