using System;
using System.Collections.Generic;
using System.Linq;
using Data.User;
using Data.Track;
using Data.Record;

namespace NetSync
{
    /// <summary>
    /// Класс NetTransfareManager ответственен за управлением сетевыми событиями простого типа:
    /// синхронизация треков и запись трков /записей
    /// </summary>
    public class NetTransfareManager
    {
        /// <summary>
        /// Событие наступает в случае успешного завершения закачкии трека
        /// </summary>
        public event NetTrackTransfareControlAction OnTrackTransfareFinish;

        /// <summary>
        /// Событие наступает в случае, если закачки трека прощли неудачно
        /// </summary>
        public event NetTrackTransfareControlAction OnTrackTransfareFailed;

        /// <summary>
        /// Событие наступает, если один из сегментов трека был успешно закачан. Также в случае, если закачка была закончена, 
        /// но файл был не полностью получен
        /// </summary>
        public event NetTrackTransfareControlAction OnTrackSegmentTransfared;

        /// <summary>
        /// Загрузка трека началась
        /// </summary>
        public event NetTrackTransfareControlAction OnTrackTransfareCreated;

        /// <summary>
        /// Track transfers stay in this list until their finish or failure event removes them.
        /// </summary>
        private List<NetTrackTransfareControl> trackTrans = new List<NetTrackTransfareControl>();
        /// <summary>
        /// Record transfers are keyed by the TrainingRecord reference, and GetRecordTransfare
        /// allows at most one transfer per record.
        /// </summary>
        private List<NetRecordTransfareControl> recordTrans = new List<NetRecordTransfareControl>();
        /// <summary>
        /// События немедленно вызываются если запись для синхнонзации была создана уже в факте окончания работы 
        /// </summary>
        public event NetRecordTransfareControl.NetRecordTransfareControlAction OnRecordTransfareCreated;
        /// <summary>
        /// В случае. если запись была успешно закачана
        /// </summary>
        public event NetRecordTransfareControl.NetRecordTransfareControlAction OnRecordTransfareFinished;
        /// <summary>
        /// В случае, если передача была аварийно завершена
        /// </summary>
        public event NetRecordTransfareControl.NetRecordTransfareControlAction OnRecordTransfareFailed;

        NetTrackTransfareControlAction handlerTrackFinish;
        NetTrackTransfareControlAction handlerTrackFailed;
        NetTrackTransfareControlAction handlerTrackSegment;
        NetRecordTransfareControl.NetRecordTransfareControlAction handlerRecordFinish;

        private TrainingRecordManager recordManager;
        private UsersManager usersManager;
        private NetSynchronization sync;
        /// <summary>
        /// Создает менеджер трансферов для всей программы
        /// </summary>
        /// <param name="usersManager">Менеджер пользователей, обслуживающий всю программу</param>
        /// <param name="s">Объект синхронизации Ключевой для работы менеджера в данной сессии</param>
        /// <param name="recs">Коллекция всех тренировочных результатов в программе</param>
        public NetTransfareManager(UsersManager usersManager, NetSynchronization s, TrainingRecordManager recs)
        {
            recordManager = recs;
            this.usersManager = usersManager;
            sync = s;
            // Every record added to the record manager is queued for upload straight away through
            // UploadRecord.
            recs.onRecordAdded += new TrainingRecord.TrainingRecordAction(recs_onRecordAdded);
            // Each handler is stored in a field so the same delegate instance can later be removed
            // from a controller.
            handlerTrackFinish = new NetTrackTransfareControlAction(trackTransfare_OnTransfareFinish);
            handlerTrackFailed = new NetTrackTransfareControlAction(trackTransfare_OnTransfareFailed);
            handlerTrackSegment = new NetTrackTransfareControlAction(trackTransfare_OnSegmentTransfered);
            handlerRecordFinish = new NetRecordTransfareControl.NetRecordTransfareControlAction(recordTransfare_onFinished);
        }

        void recs_onRecordAdded(TrainingRecord rec)
        {
            UploadRecord(rec);
        }

        /// <summary>
        /// Трансферы треков (в том числе и проигрывание потоковых видеофайлов)
        /// </summary>
        public NetTrackTransfareControl[] TracksTransfares
        {
            // This returns a copy, so callers can enumerate it while handlers remove finished
            // transfers from the list.
            get { return trackTrans.ToArray(); }
        }

        /// <summary>
        /// Трансферы тренировочных результатов
        /// </summary>
        public NetRecordTransfareControl[] RecordsTransfares
        {
            get { return recordTrans.ToArray(); }
        }

        /// <summary>
        /// Возвращает трансфер по тренировочному результату
        /// </summary>
        /// <param name="r">Тренировочный результат</param>
        /// <returns></returns>
        public NetRecordTransfareControl GetRecordTransfare(TrainingRecord r)
        {
            if (r == null)
                return null;
            foreach (NetRecordTransfareControl trans in recordTrans)
                if (trans.Record == r)
                    return trans;
            return null;
        }

        /// <summary>
        /// Используется для добавления записей загрузок, не инициируемых методами этого класса.
        /// Метод обычно используется в момент загрузки списка отложенных закачек
        /// </summary>
        /// <param name="c">Объект управления трансфером</param>
        public void AddRecordTransfare(NetRecordTransfareControl c)
        {
            // Finished transfers and transfers without a record are ignored, as is a second
            // transfer for the same record.
            if (c.Finished)
                return;
            if (c.Record == null)
                return;
            NetRecordTransfareControl trans = GetRecordTransfare(c.Record);
            if (trans != null)
                return;
            recordTrans.Add(c);
            c.onFinished += handlerRecordFinish;
            if (OnRecordTransfareCreated != null)
                OnRecordTransfareCreated(c);
        }

        /// <summary>
        /// Помещает тренировочный результат в очередь на закачку
        /// </summary>
        /// <param name="rec"></param>
        public void UploadRecord( TrainingRecord rec)
        {
            NetRecordTransfareControl trans = GetRecordTransfare(rec);
            if (trans != null)
                return;
            // A record whose user nick is unknown is not uploaded; it is deleted and then saved
            // through the ErrorItems store type.
            if (!usersManager.ContainUserName(rec.UserNick))
            {
                rec.Delete();
                rec.SaveAs(TrainingRecord.TrainingRecordStoreType.ErrorItems);
                return;
            }
            User us = usersManager.GetUserByUserName(rec.UserNick);
            // A negative GID marks a user with no network account, so that user's records stay
            // local with no transfer created.
            if (us.GID < 0)
                return;
            trans = new NetRecordTransfareControl(rec, sync, usersManager);
            AddRecordTransfare(trans);
        }

        private void recordTransfare_onFinished(NetRecordTransfareControl t)
        {
            // The Contains check makes a repeated onFinished call harmless, so no second finished
            // or failed event is raised.
            if (!recordTrans.Contains(t))
                return;
            // The handler is unsubscribed before the transfer is removed and before subscribers
            // are told, so the same transfer cannot be reported twice.
            t.onFinished -= handlerRecordFinish;
            recordTrans.Remove(t);
            if (!t.Error)
            {
                if (OnRecordTransfareFinished != null)
                    OnRecordTransfareFinished(t);
            }
            else
            {
                if (OnRecordTransfareFailed != null)
                    OnRecordTransfareFailed(t);
            }
        }

        /// <summary>
        /// Возвращает трансфер по треку
        /// </summary>
        /// <param name="t">Трек</param>
        /// <returns></returns>
        public NetTrackTransfareControl GetTrackTransfare(Track t)
        {
            foreach (NetTrackTransfareControl trans in trackTrans)
                if (trans.Track == t)
                    return trans;
            return null;
        }

        /// <summary>
        /// Возвращает трансфер по сетевой информации о треке
        /// </summary>
        /// <param name="t">Сетевая информация о треке</param>
        /// <returns></returns>
        public NetTrackTransfareControl GetTrackTransfare(TrackNetInfo t)
        {
            foreach (NetTrackTransfareControl trans in trackTrans)
                if (trans.TrackNet == t)
                    return trans;
            return null;
        }

        /// <summary>
        /// Загружает трек из сети в режиме проигрывания видео
        /// </summary>
        /// <param name="manager">Менеджер локальных треков</param>
        /// <param name="netTrack">Сетевая информация о треке</param>
        /// <param name="streamOnly">Если задано истина, то закачка трека будет таковой, что большая часть файла
        /// не будет помещена в кэш. таким образом будет создано впечатление просмотра видео онлайн</param>
        /// <returns>Объект управления закачкой трека</returns>
        public NetTrackTransfareControl DownloadTrack(TracksManager manager, TrackNetInfo netTrack, bool streamOnly)
        {
            NetTrackTransfareControl trans = new NetTrackTransfareControl(sync, manager, netTrack, streamOnly);
            // A transfer can already be complete when it is built. The finish or failure event
            // then fires at once, before the created event, and the transfer is still added to the
            // list.
            if (trans.IsCompleted)
                if (trans.TransfareError)
                {
                    if (this.OnTrackTransfareFailed != null)
                        this.OnTrackTransfareFailed(trans);
                }
                else
                {
                    if (OnTrackTransfareFinish != null)
                        this.OnTrackTransfareFinish(trans);
                }
            trans.OnTransfareFinish += handlerTrackFinish;
            trans.OnTransfareFailed += handlerTrackFailed;
            trans.OnSegmentTransfered += handlerTrackSegment;
            trackTrans.Add(trans);
            if (OnTrackTransfareCreated != null)
                OnTrackTransfareCreated(trans);
            return trans;
        }

        /// <summary>
        /// Загружает видео трека из сети. В случае, если видео уже загружено, а в данный момент
        /// не помещено в очередь на загрузку, то трек будет помещен в очередь таковым образом, чтобы
        /// полученные файлы объединились. Таким образом будет загружен трек целиком
        /// </summary>
        /// <param name="manager">Менеджер локальных треков</param>
        /// <param name="track">Локальная информация о треке</param>
        /// <returns>Если возвращено пусто, то видео уже загружено и трек не нуждается в дозакачке</returns>
        public NetTrackTransfareControl DownloadTrackVideo(TracksManager manager, Track track)
        {
            if (!track.StreamOnly)
                return null;
            // The flag is cleared before the controller is built, so the new download fetches the
            // full file rather than a streamed one.
            track.StreamOnly = false;
            NetTrackTransfareControl trans = new NetTrackTransfareControl(sync, manager, track, TransfareDirection.download);
            if (trans.IsCompleted)
                if (trans.TransfareError)
                {
                    if (this.OnTrackTransfareFailed != null)
                        this.OnTrackTransfareFailed(trans);
                }
                else
                {
                    if (OnTrackTransfareFinish != null)
                        this.OnTrackTransfareFinish(trans);
                }

            trans.OnTransfareFinish += handlerTrackFinish;
            trans.OnTransfareFailed += handlerTrackFailed;
            trans.OnSegmentTransfered += handlerTrackSegment;
            trackTrans.Add(trans);
            if (OnTrackTransfareCreated != null)
                OnTrackTransfareCreated(trans);
            return trans;
        }

        /// <summary>
        /// Загружает трек из сети
        /// </summary>
        /// <param name="manager">Менеджер локальных треков</param>
        /// <param name="track">Локальная информация о треке</param>
        /// <returns></returns>
        public NetTrackTransfareControl DownloadTrack(TracksManager manager, Track track)
        {
            NetTrackTransfareControl trans = new NetTrackTransfareControl(sync, manager, track, TransfareDirection.download);
            if (trans.IsCompleted)
                if (trans.TransfareError)
                {
                    if (this.OnTrackTransfareFailed != null)
                        this.OnTrackTransfareFailed(trans);
                }
                else
                {
                    if (OnTrackTransfareFinish != null)
                        this.OnTrackTransfareFinish(trans);
                }

            trans.OnTransfareFinish += handlerTrackFinish;
            trans.OnTransfareFailed += handlerTrackFailed;
            trans.OnSegmentTransfered += handlerTrackSegment;
            trackTrans.Add(trans);
            if (OnTrackTransfareCreated != null)
                OnTrackTransfareCreated(trans);
            return trans;
        }

        /// <summary>
        /// Выкладывает трек в сеть: данные трека уходят операцией NetSetTrackData с паролем его
        /// владельца, затем файлы трека - трансфером в направлении upload, который встает в очередь
        /// как и закачки. Новый трек получает id от сервера до отправки файлов.
        /// </summary>
        /// <param name="manager">Менеджер локальных треков</param>
        /// <param name="track">Локальный трек</param>
        public void UploadTrack(TracksManager manager, Track track)
        {
            User owner = track.UserOwnerGID > 0 ? usersManager.GetUserByUserID(track.UserOwnerGID) : null;
            NetSync.Operations.NetSetTrackData op = new NetSync.Operations.NetSetTrackData(track, owner == null ? null : owner.Password);
            op.Finished += delegate
            {
                if (!op.IsError && op.ResultTrackID > 0 && track.GID != op.ResultTrackID)
                {
                    track.GID = op.ResultTrackID;
                    if (track.Dir != null)
                        Track.Save(track, null);
                }
                NetTrackTransfareControl trans = new NetTrackTransfareControl(sync, manager, op);
                if (!trans.IsCompleted)
                    AddTrackTransfare(trans);
                else if (trans.TransfareError)
                {
                    if (OnTrackTransfareFailed != null)
                        OnTrackTransfareFailed(trans);
                }
                else if (OnTrackTransfareFinish != null)
                    OnTrackTransfareFinish(trans);
            };
            sync.Operations.Add(op);
        }

        /// <summary>
        /// Помещает в очередь трек на загрузку - используется при загрузке откладранных трансферов из настроек
        /// </summary>
        /// <param name="trackTransfare">Контроллер трансфера</param>
        public void AddTrackTransfare(NetTrackTransfareControl trackTransfare)
        {
            // Transfers restored from settings are skipped if they are already queued or already
            // complete.
            if (trackTrans.Contains(trackTransfare))
                return;
            if (trackTransfare.IsCompleted)
                return;
            trackTransfare.OnTransfareFinish += handlerTrackFinish;
            trackTransfare.OnTransfareFailed += handlerTrackFailed;
            trackTransfare.OnSegmentTransfered += handlerTrackSegment;
            trackTrans.Add(trackTransfare);
            if (OnTrackTransfareCreated != null)
                OnTrackTransfareCreated(trackTransfare);
        }

        private void trackTransfare_OnSegmentTransfered(NetTrackTransfareControl controller)
        {
            if (OnTrackSegmentTransfared != null)
                OnTrackSegmentTransfared(controller);
        }

        /// <summary>
        /// Перезагружает очередь закачек видео
        /// </summary>
        public void ReLoadFastDownloads(TracksManager m)
        {
            if (NetSyncSettings.Default.VideoRoutesToDownload == null)
                return;
            // The saved list is copied and then cleared and saved before any work is done, so
            // entries are not restored again on the next load.
            List<string> c = new List<string>();
            foreach (string play in NetSyncSettings.Default.VideoRoutesToDownload)
                c.Add(play);
            NetSyncSettings.Default.VideoRoutesToDownload.Clear();
            NetSyncSettings.Default.Save();
            foreach (string route in c)
            {
                // Each entry must contain an underscore followed by an integer track GID; any
                // other entry makes int.Parse or the index throw, and the remaining routes are
                // lost because the setting was already cleared.
                int trackID =int.Parse( route.Split('_')[1]);
                Track t = m.GetTrackByGID(trackID);
                if (t == null)
                    continue;
                // The transfer found here is never used, so a track that already has a transfer
                // still gets a new controller from AddTrackTransfare.
                NetTrackTransfareControl trans = GetTrackTransfare(t);
                NetTrackTransfareControl tr = new NetTrackTransfareControl(sync, m, trackID);
                this.AddTrackTransfare(tr);
            }
        }

        private void trackTransfare_OnTransfareFailed(NetTrackTransfareControl controller)
        {
            if (!trackTrans.Contains(controller))
                return;
            trackTrans.Remove(controller);
            if (OnTrackTransfareFailed != null)
                OnTrackTransfareFailed(controller);
        }

        private void trackTransfare_OnTransfareFinish(NetTrackTransfareControl controller)
        {
            if (!trackTrans.Contains(controller))
                return;
            trackTrans.Remove(controller);
            if (OnTrackTransfareFinish != null)
                OnTrackTransfareFinish(controller);
        }
    }
}
