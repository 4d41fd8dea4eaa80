using System;
using NetSync.RENVEVIAService;
using System.ComponentModel;

namespace NetSync.Operations
{
    /// <summary>
    /// Операция, поиска пользователя по фамилии
    /// </summary>
    public class NetUsersFindOperation : NetOperationLoged
    {
        /// <summary>
        /// Событие, возвращающее результат поиска
        /// </summary>
        FindUserCompletedEventHandler handler;
        /// <summary>
        /// Marks this operation as hot, the same way the subscription upgrade and record download
        /// operations do.
        /// </summary>
        public override bool HotOperation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        string username;

        /// <summary>
        /// Имя пользователя
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string UserName
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Фамилия
        /// </summary>
        string lastname;

        /// <summary>
        /// Фамилия
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string LastName
        {
            get { return lastname; }
            set { lastname = value; }
        }

        /// <summary>
        /// Имя
        /// </summary>
        string firstName;

        /// <summary>
        /// Имя
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        /// <summary>
        /// Город
        /// </summary>
        string city;

        /// <summary>
        /// Город
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string City
        {
            get { return city; }
            set { city = value; }
        }

        /// <summary>
        /// Кодовый номер команды
        /// </summary>
        string team;

        /// <summary>
        /// Кодовый номер команды
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Team
        {
            get { return team; }
            set { team = value; }
        }

        /// <summary>
        /// Код страны
        /// </summary>
        int country;

        /// <summary>
        /// Код страны
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int CountryCode
        {
            get { return country; }
            set { country = value; }
        }

        /// <summary>
        /// Подключает операцию к сервису
        /// </summary>
        /// <param name="s"></param>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            // The handler is built once in the constructor so Dispose can unsubscribe this same
            // delegate instance from the service.
            service.FindUserCompleted += handler;
        }

        /// <summary>
        /// Результат поиска
        /// </summary>
        FindUsersResult[] result;

        /// <summary>
        /// Результат поиска
        /// </summary>
        public FindUsersResult[] Results
        {
            get { return result; }
        }

        /// <summary>
        /// освобождает ресурсы
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (service != null)
            {
                // Unsubscribing matters when the service object outlives this operation, since
                // otherwise the completion event keeps this instance alive and sends it results
                // meant for other calls.
                service.FindUserCompleted -= handler;
                service = null;
            }
        }

        /// <summary>
        /// Выполняеься после успешного вызова
        /// </summary>
        /// <param name="e"></param>
        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            try
            {
                // The cast assumes the base class passes the args of this operation's own
                // FindUserCompleted event; args of any other type throw and land in the catch
                // below.
                FindUserCompletedEventArgs args = (FindUserCompletedEventArgs)e;
                result = args.Result;
                // A null array means the search failed, which is different from an empty array, so
                // the operation ends badly instead of reporting zero users.
                if (result == null)
                {
                    BadEndAction();
                    // The description is set after BadEndAction, so any description that
                    // BadEndAction sets is replaced by the find-specific message.
                    this.errorDescription = Resource.OperationErrorFindUsers;
                    return;
                }
                base.SuccessAction(e);
            }
            catch (Exception ex)
            {
                // Setting the attempt counter to 999 together with the error, finish and running
                // flags stops the operation for good instead of letting it be retried.
                attempt = 999;
                error = true;
                finish = true;
                running = false;
                errorDescription = Resource.OperationErrorGeneral;
                Program.ProgramError(ex);
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public NetUsersFindOperation()
            : base()
        {
            handler = new FindUserCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// Вызывает метод веб-сервиса
        /// </summary>
        protected override void CallWebMethod()
        {
            // The argument order must match the service signature: user name, last name, first
            // name, team, city, country code, then the log number.
            service.FindUserAsync(username, lastname,firstName, team, city, country,logNumber);
        }
    }
}
