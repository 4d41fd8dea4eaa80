using NetSync.RENVEVIAService;
using System.ComponentModel;

namespace NetSync.Operations
{
    /// <summary>
    /// Операция повышения учетки до пользователя с платной подпиской
    /// </summary>
    public class NetUpgtadeToSubscription : NetOperationLoged
    {
        /// <summary>
        /// Событие, возвращающее результат
        /// </summary>
        UpgradeToSubscriptionCompletedEventHandler hander;

        /// <summary>
        /// Идентификатор пользователя
        /// </summary>
        public int UserID;

        /// <summary>
        /// Номер быстрой лицензи
        /// </summary>
        public string LicenceNumber;

        /// <summary>
        /// Выполняеься после успешного вызова
        /// </summary>
        /// <param name="e"></param>
        protected override void SuccessAction(AsyncCompletedEventArgs e)
        {
            UpgradeToSubscriptionCompletedEventArgs args = (UpgradeToSubscriptionCompletedEventArgs)e;
            // A false result is a refusal from the service, not a transport error, so the attempt
            // counter is set to 999 before ending, which stops any retry.
            if (!args.Result)
            {
                this.attempt = 999;
                this.BadEndAction();
                return;
            }
            base.SuccessAction(e);
        }

        public override bool HotOperation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Вызывает метод веб-сервиса
        /// </summary>
        protected override void CallWebMethod()
        {
            // The licence number goes before the user ID in this call, which is the reverse of the
            // field order.
            service.UpgradeToSubscriptionAsync(this.LicenceNumber, this.UserID,logNumber);
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public NetUpgtadeToSubscription()
            : base()
        {
            hander = new UpgradeToSubscriptionCompletedEventHandler(ResultProccessing);
        }

        /// <summary>
        /// Initialize subscribes the handler, but this class has no Dispose override to unsubscribe
        /// it, so it stays attached to the service's UpgradeToSubscriptionCompleted event.
        /// </summary>
        internal override void Initialize(RENVEVIAService.RENVEVIAService s)
        {
            base.Initialize(s);
            service.UpgradeToSubscriptionCompleted += hander;
        }
    }
}
