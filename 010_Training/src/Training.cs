using System;
using System.Collections.Generic;

namespace Training
{
    /// <summary>
    /// Base of all training types: keeps running time with a 100 ms UI timer and raises start,
    /// pause, resume, finish and time-change events.
    /// </summary>
    public abstract class Training
    {
        public delegate void TrainingAction(Training t);
        /// <summary>
        /// Nastane pri startu treninku
        /// </summary>
        public event TrainingAction onStarted;
        /// <summary>
        /// Nastane po ukonceni treninku
        /// </summary>
        public event TrainingAction onFinished;
        /// <summary>
        /// Nastane pri pause
        /// </summary>
        public event TrainingAction onPause;
        /// <summary>
        /// Nastane pri obnoveni
        /// </summary>
        public event TrainingAction onResume;
        /// <summary>
        /// Nastane fce onTrainingTimeChanged
        /// </summary>
        public event TrainingAction onTrainingTimeChanged;

        public virtual Data.User.User[] Users
        {
            get
            {
                Data.User.User[] us = new Data.User.User[userDevices.Keys.Count];
                userDevices.Keys.CopyTo(us, 0);
                return us;
            }
        }

        /// <summary>
        /// Uvolni namalokovanou pamet, kdyz uz trening neni potreba
        /// </summary>
        public virtual void Dispose()
        {
            if (tmrRefresh != null)
            {
                tmrRefresh.Enabled = false;
                tmrRefresh.Dispose();
                tmrRefresh = null;
            }
        }

		/// <summary>
		/// cas, ve kterem se obkreslujem okno.
		/// </summary>

        protected System.Windows.Forms.Timer tmrRefresh;


        protected DateTime startTime = DateTime.MinValue;
        protected TimeSpan runTime = TimeSpan.Zero;

        /// <summary>
        /// Each user maps to one device and one record; Users, Devices and Records return array
        /// copies of these dictionaries.
        /// </summary>
        protected Dictionary<Data.User.User, Device.GeneralDevice> userDevices =
            new Dictionary<Data.User.User,Device.GeneralDevice>();
        protected Dictionary<Data.User.User, Data.Record.TrainingRecord> userRecords =
            new Dictionary<Data.User.User,Data.Record.TrainingRecord>();
        
        protected DateTime lastTimer = DateTime.MinValue;

        public Training()
        {
            // A Windows Forms timer ticks on the UI thread, so the handlers can touch forms
            // directly.
            tmrRefresh = new System.Windows.Forms.Timer();
            tmrRefresh.Interval = 100;

            tmrRefresh.Tick += new EventHandler(tmrRefresh_Tick);
            tmrRefresh.Enabled = true;
        }

        /// <summary>
        /// Vrati cas behu treninku
        /// </summary>
        public virtual TimeSpan RunningTime
        {
            get
            {
                // Adds time since the last tick so the value moves smoothly between ticks; a jump
                // of 30 s or more either way, such as a clock change, is left out.
                TimeSpan add = DateTime.Now.Subtract(lastTimer);
                if (Math.Abs(add.TotalSeconds) < 30) // Pokud je totiz cas pokazeny zpetne ve vetsi mire, neprida se
                    return runTime.Add(add);
                return runTime;
            }
            // Only accepted before the training runs and before it finishes; negative values are
            // ignored, and a positive time also starts the training.
            set
            {
                if (value.TotalSeconds < 0)
                    return;
                if (running)
                    return;
                if (finished)
                    return;
                runTime = value;
                lastTimer = DateTime.Now;
                if (runTime.TotalSeconds > 0)
                    Start();

                
            }
        }

		/// <summary>
		/// Zastavi trenink
		/// </summary>
        public virtual void End()
        {
            // Flags are cleared before onFinished is raised so handlers already see the training
            // as finished.
            finished = true;
            running = false;
            paused = false;
            CallFinish();
		}

        /// <summary>
        /// Jestli je zrovna trenink v chodu. obsahuji stav Pause
        /// </summary>
        public bool IsRunning
        {
            get { return running; }
        }


        //vola se pri kazdem tiknuti casovace
        protected virtual void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // While idle the last tick time keeps moving, so paused time is never added to the
            // running time on resume.
            if (paused || !running || finished)
            {
                lastTimer = DateTime.Now;
                return;
            }

            DateTime c = DateTime.Now;
            TimeSpan elapsed = c.Subtract(lastTimer); //kolik ubehlo casu od posledniho Ticku
            // Elapsed time of 30 s or more either way is dropped, but the last tick time is still
            // updated, so counting resumes from now.
            if (Math.Abs(elapsed.TotalSeconds) < 30) // Pokud je totiz cas pokazeny zpetne ve vetsi mire, neprida se
                runTime = runTime.Add(elapsed);  //   zda se je to normalni, nastavice se
            lastTimer = c; //zaktualizuje se posledni cas tiknuti

            if (onTrainingTimeChanged != null) //pokud je definovano
                onTrainingTimeChanged(this); //vola se

        }

		/// <summary>
		/// Vrati pole vsech pouzitych device pri treninku
		/// </summary>
		public virtual Device.GeneralDevice[] Devices
		{
			get
			{
				Device.GeneralDevice[] ret = new Device.GeneralDevice[userDevices.Values.Count];
				userDevices.Values.CopyTo(ret, 0);
				return ret;
			}
		}

        /// <summary>
        /// Vrati pole casu vsech ridicu, kteri se ucastni tohoto treninku
        /// </summary>
        public virtual Data.Record.TrainingRecord[] Records
        {
            get
            {
                Data.Record.TrainingRecord[] ret = new Data.Record.TrainingRecord[userRecords.Count];
                userRecords.Values.CopyTo(ret, 0);
                return ret;
            }
        }
        public virtual Data.Record.TrainingRecord GetUserRecord(Data.User.User u)
        {
            if (!userRecords.ContainsKey(u))
                return null;
            return userRecords[u];
        }

        /// <summary>
        /// Vrati device, ktery je pouzit v tomto treninku
        /// </summary>
        public virtual Device.GeneralDevice GetUserDevice(Data.User.User u)
        {
            if (!userDevices.ContainsKey(u))
                return null;
            return userDevices[u];
        }

        public virtual TrainigType TrainingType
        {
            get { return TrainigType.Profile; }
        }


        /// <summary>
        /// Nastaveno na true pokud je trenink rozjety
        /// </summary>
        protected bool running;
        /// <summary>
        /// Nastaveno na true pokud je trenink dokoncen (tj. pokud je context aktivni)
        /// </summary>
        protected bool finished;
        /// <summary>
        /// Nastaveno na true pokud je trenink pozastaven
        /// </summary>
        protected bool paused;

        /// <summary>
        /// Je spusteno
        /// </summary>
        public bool Running
        {
            get { return running; }
        }
        /// <summary>
        /// Je konec
        /// </summary>
        public bool Finished
        {
            get { return finished; }
        }

		/// <summary>
		/// Vraci true, jestlize je trenik mozne zastavit
		/// </summary>
		public virtual bool IsPauseEnabled
		{
			get { return true; }
		}
        /// <summary>
        /// Zastaveni treninku
        /// </summary>
        /// <returns>True, jestlize je trenink zastaven</returns>
        public virtual bool Pause()
        {
			if (!IsPauseEnabled)
				return false;

            // Pausing needs a started, unpaused and unfinished training; otherwise it returns
            // false and raises no event.
            if (!running || paused || finished)
                return false;
            paused = true;
            CallPause();
            return true;
		}
        /// <summary>
        /// Zjisti, jestli je trenink pozastaven
        /// </summary>
        public bool Paused
        {
            get { return paused; }
        }
        /// <summary>
        /// Pokracovani treninkem
        /// </summary>
        /// <returns>True, jestlize je trenik pokracovano</returns>
        public virtual bool Resume()
        {
            if (!paused)
                return false;
            paused = false;
            CallResume();
            return true;
        }
        /// <summary>
        /// Zacneme trenink
        /// </summary>
        /// <returns>True, jestlize je trenik rozjet</returns>
        public virtual bool Start()
        {
            // A training starts only once; after finishing it cannot be restarted.
            if (running || finished)
                return false;
            // Resets the tick reference so the time before start is not counted.
            lastTimer = DateTime.Now;
            running = true;
            foreach (Data.Record.TrainingRecord r in Records)
                r.RecordStart = DateTime.Now;
            CallStart();
            return true;
        }

        protected void CallPause()
        {
            if (onPause != null)
                onPause(this);
        }
        protected void CallResume()
        {
            if (onResume != null)
                onResume(this);
        }
        protected void CallFinish()
        {
            if (onFinished != null)
                onFinished(this);
        }
        //volani udalosti
        protected void CallStart()
        {
            if (onStarted != null)
                onStarted(this);
        }


    }
}
