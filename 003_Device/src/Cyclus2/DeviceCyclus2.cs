/*
 * Turns a caller-filled list of dotted IPv4 strings into Cyclus2Device objects that talk over IP
 * to port 25000. An address already held by a device is not created twice. Each new device gets a
 * copy of the default front count, rear count and crank, and its connect event is passed on to the
 * manager's subscribers. Cyclus2RealSet holds those three gear settings with a flag that any real
 * change raises, and SetAsConfigurated lowers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ANT_Managed_Library;
using Device.Communication;
using Data;
using Device.TalroDor;
using Data.User;
using System.Windows.Forms;
using System.Net;

namespace Device.Cyclus2
{
    /// <summary>
    /// 사이크러스2 디바이스 생성과 관리를 담당하는 클래스 입니다.
    /// </summary>
    public class Cyclus2DeviceManager : DeviceManager
    {
        /// <summary>
        /// Devices created by FindNewDevices and owned by this manager; Dispose, DisposeDevice and
        /// Clean dispose them.
        /// </summary>
        List<Cyclus2Device> devIPList = new List<Cyclus2Device>();
        /// <summary>
        /// Candidate addresses filled by the caller. FindNewDevices reads the whole list on each
        /// call and does not clear it, so repeat calls depend on the duplicate check below.
        /// </summary>
        List<String> ips = new List<string>();
        /// <summary>
        /// Template copied into each new device's RealSet at creation; later edits here do not
        /// reach devices that already exist.
        /// </summary>
        Cyclus2RealSet realSetDefault = new Cyclus2RealSet();
        public override event DeviceAction onDeviceConnected;
        public override event DeviceAction onDeviceCreated;

        public List<String> IPFindList
        {
            get { return ips; }
        }

        public Cyclus2RealSet DeafultRealSet
        {
            get { return realSetDefault; }
        }
        /// <summary>
        /// Builds one device per well-formed, not yet known address. Entries that fail parsing or
        /// match an existing device are skipped without error.
        /// </summary>
        public override void FindNewDevices()
        {
            foreach (string item in ips)
            {
                string[] bs = item.Split('.');
                // Only four dot-separated parts are accepted, so "10.0.0" or a host name is
                // skipped.
                if (bs.Length == 4)
                {
                    byte[] address = new byte[4];
                    bool good = true;
                    for (int i = 0; i < 4; i++)
                    {
                        byte t = 0;
                        if (!byte.TryParse(bs[i], out t))
                        {
                            good = false;
                            break;
                        }
                        address[i] = t;
                    }
                    if (good)
                    {
                        IPEndPoint ep = new IPEndPoint(new IPAddress(address), 25000);
                        // Compares address bytes with every held device. A match clears good so no
                        // second device is made; the port is not compared.
                        foreach (Cyclus2Device d in devIPList)
                        {
                            // The cast holds because only this method adds to devIPList, and it
                            // always uses DeviceIPCommunication.
                            DeviceIPCommunication comm = (DeviceIPCommunication)d.Communication;
                            byte[] addre = comm.EndPoint.Address.GetAddressBytes();
                            if (addre.Length == address.Length)
                            {
                                bool sames = true;
                                for (int i = 0; i < 4; i++)
                                {
                                    if (addre[i] != address[i])
                                    {
                                        sames = false;
                                        break;
                                    }
                                }
                                if (sames)
                                {
                                    good = false;
                                    break;
                                }
                            }
                        }
                        if (good)
                        {
                            Cyclus2Device dev = new Cyclus2Device(new DeviceIPCommunication(ep));
                            dev.RealSet.RearCount = realSetDefault.RearCount;
                            dev.RealSet.Crank = realSetDefault.Crank;
                            dev.RealSet.FrontCount = realSetDefault.FrontCount;
                            devIPList.Add(dev);
                            // Subscribers see the device before its connect handler is attached
                            // below.
                            if (onDeviceCreated != null)
                                onDeviceCreated(dev);
                            dev.DeviceConnected += new DeviceAction(devNew_DeviceConnected);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Disposes every device but leaves them in devIPList.
        /// </summary>
        public override void Dispose()
        {
            foreach (Cyclus2Device item in devIPList)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// Acts only on a device held by this manager; any other device is left untouched and not
        /// disposed.
        /// </summary>
        public void DisposeDevice(GeneralDevice d)
        {
            if (devIPList.Contains((Cyclus2Device)d))
            {
                devIPList.Remove((Cyclus2Device)d);
                d.Dispose();
            }
        }

        /// <summary>
        /// Returns a fresh array, so callers cannot change devIPList through it.
        /// </summary>
        public override GeneralDevice[] GetDevices()
        {
            List<GeneralDevice> lst = new List<GeneralDevice>();
            lst.AddRange(devIPList.ToArray());
            return lst.ToArray();
        }

        private void devNew_DeviceConnected(GeneralDevice dev)
        {
            if (onDeviceConnected != null)
                onDeviceConnected(dev);
        }

        /// <summary>
        /// Works over the snapshot from GetDevices, which is what lets the loop remove items from
        /// devIPList while iterating.
        /// </summary>
        public override void Clean()
        {
            GeneralDevice[] list = GetDevices();
            foreach (GeneralDevice item in list)
            {
                Cyclus2Device it = (Cyclus2Device)item;
                it.Dispose();
                devIPList.Remove(it);
            }
        }
    }

    /// <summary>
    /// 사이크러스2에 연결된 장치정보를 관리하는 클래스입니다.
    /// </summary>
    public class Cyclus2RealSet
    {
        /// <summary>
        /// A new set starts with needreset true, so NeedConfigure reports true until
        /// SetAsConfigurated is called.
        /// </summary>
        int front = 53;
        int rear = 12;
        double crank = 0.1725;
        bool needreset = true;

        internal void SetAsConfigurated()
        {
            needreset = false;
        }


        public int FrontCount
        {
            get { return front; }
            set
            {
                // Assigning the current value leaves the flag as it is.
                if (front == value)
                    return;
                front = value;
                needreset = true;
            }
        }

        public int RearCount
        {
            get { return rear; }
            set
            {
                if (rear == value)
                    return;
                rear = value;
                needreset = true;
            }
        }

        public double Crank
        {
            get { return crank; }
            set
            {
                // Uses exact double equality, so any difference in the value, however small,
                // raises the flag.
                if (value == crank)
                    return;
                crank = value;
                needreset = true;
            }
        }

        public bool NeedConfigure
        {
            get { return needreset; }
        }
    }
}
