/*
 * Keeps one shared registry of Bluetooth LE devices, built on first use of SharedManager by asking
 * BLEDevice how many of each type exist and creating one wrapper per index. Per-type getters pick
 * the device callers should use: the first connected one, otherwise the one last seen connected,
 * otherwise the first in the list. Refresh runs over every type, renewing notifications on the
 * picked device when it is connected and on all devices of that type when it is not, so a device
 * that dropped out can come back.
 */
using System;
using System.Collections.Generic;

namespace Device.BLE
{
	
	public class BLEManager
	{
		
		/// <summary>
		/// Created lazily without locking; the lists are filled only by the constructor, so devices
		/// appearing later are not added to this instance.
		/// </summary>
		public static BLEManager SharedManager
		{ get
			{	if( globalmanager == null )
					globalmanager = new BLEManager();
				return globalmanager;
			}
		}
		private static BLEManager globalmanager = null;

		private List<BLEDeviceHRM> hrmDevs = new List<BLEDeviceHRM>();
		private List<BLEDeviceCombo> comboDevs = new List<BLEDeviceCombo>();
		private List<BLEPowerMeter> powerDevs = new List<BLEPowerMeter>();
		private List<BLEPowerBeam> powerBeamDevs = new List<BLEPowerBeam>();
		private List<BLEKicker> kickerDevs= new List<BLEKicker>();
		private List<BLERemoteControl> remoteControlDevs = new List<BLERemoteControl>();
		/// <summary>
		/// Remembered picks; each one stays until another device of the same type is seen
		/// connected, even if it disconnects meanwhile.
		/// </summary>
		private BLEDeviceHRM lastHrm = null;
		private BLEDeviceCombo lastCombo = null;
		private BLEPowerMeter lastPower = null;
		private BLEPowerBeam lastPB = null;
		private BLEKicker lastKickr = null;
		private BLERemoteControl lastRem = null;


		
		/// <summary>
		/// Index i is passed to each wrapper's constructor, so list order follows BLEDevice's
		/// enumeration order.
		/// </summary>
		public BLEManager()
		{	int c = BLEDevice.GetDevicesCount( BLEDeviceType.HeratRate);
			for( int i=0; i<c; i++ )
			{	BLEDeviceHRM d = new BLEDeviceHRM(i);
				hrmDevs.Add( d );
			}
			c = BLEDevice.GetDevicesCount( BLEDeviceType.Combo);
			for( int i=0; i<c; i++ )
			{	BLEDeviceCombo d = new BLEDeviceCombo(i);
				comboDevs.Add( d );
			}
			c = BLEDevice.GetDevicesCount( BLEDeviceType.PowerMeter);
			for( int i=0; i<c; i++ )
			{	BLEPowerMeter d = new BLEPowerMeter(i);
				powerDevs.Add( d );
			}
			c = BLEDevice.GetDevicesCount( BLEDeviceType.PowerBeam);
			for( int i=0; i<c; i++ )
			{	BLEPowerBeam d = new BLEPowerBeam(i);
				powerBeamDevs.Add( d );
			}
			c = BLEDevice.GetDevicesCount( BLEDeviceType.Kicker);
			for( int i=0; i<c; i++ )
			{	BLEKicker d = new BLEKicker(i);
				kickerDevs.Add( d );
			}
			c = BLEDevice.GetDevicesCount( BLEDeviceType.RemoteControl);
			for( int i=0; i<c; i++ )
			{	BLERemoteControl d = new BLERemoteControl(i);
				remoteControlDevs.Add( d );
			}
		}
		/// <summary>
		/// Returns null for an empty list. The first connected device wins and is remembered; if
		/// none is connected, the previously remembered one is returned even though it is now
		/// disconnected, and the first device is returned only if none was ever connected. The
		/// other device getters follow the same rule.
		/// </summary>
		public BLEDeviceHRM HeartRateDevice
		{	get
			{	if( hrmDevs.Count == 0 )
					return null;
				
				foreach( BLEDeviceHRM d in hrmDevs )
				{	if( d.Connected )
					{	lastHrm = d;
						break;
					}
				}
				if( lastHrm != null )
					return lastHrm;
				return hrmDevs[0];

			}
		}
		public BLERemoteControl RemoteControlDevice
		{	get
			{	if( remoteControlDevs.Count == 0 )
					return null;
				
				foreach( BLERemoteControl d in remoteControlDevs )
				{	if( d.Connected )
					{	lastRem = d;
						break;
					}
				}
				if( lastRem != null )
					return lastRem;
				return remoteControlDevs[0];

			}
		}
		public BLEPowerMeter PowerDevice
		{	get
			{	if( powerDevs.Count == 0 )
					return null;
				
				foreach( BLEPowerMeter d in powerDevs )
				{	if( d.Connected )
					{	lastPower = d;
						break;
					}
				}
				if( lastPower != null )
					return lastPower;
				return powerDevs[0];

			}
		}
		/// <summary>
		/// BLEKicker.Connected reports the current power meter's state, so whenever that meter is
		/// connected, the first kicker in the list is picked and remembered.
		/// </summary>
		public BLEKicker KickerDevice
		{	get
			{	if( kickerDevs.Count == 0 )
					return null;
				
				foreach( BLEKicker d in kickerDevs )
				{	if( d.Connected )
					{	lastKickr = d;
						break;
					}
				}
				if( lastKickr != null )
					return lastKickr;
				return kickerDevs[0];

			}
		}

		public BLEPowerBeam PowerBeamDevice
		{	get
			{	if( powerBeamDevs.Count == 0 )
					return null;
				
				foreach( BLEPowerBeam d in powerBeamDevs )
				{	if( d.Connected )
					{	lastPB = d;
						break;
					}
				}
				if( lastPB != null )
					return lastPB;
				return powerBeamDevs[0];

			}
		}
		public int PowerBeamDevicesCount
		{	get
			{	return powerBeamDevs.Count; }
		}
		public int PowerDevicesCount
		{	get
			{	return powerDevs.Count; }
		}
		public int RemoteControlDevicesCount
		{	get
			{	return remoteControlDevs.Count; }
		}
		public int HeartRateDevicesCount
		{	get
			{	return hrmDevs.Count; }
		}
		public int KickerDevicesCount
		{	get
			{	return kickerDevs.Count; }
		}
		/// <summary>
		/// Leaves kicker and power beam devices out, unlike TotalDevicesCount.
		/// </summary>
		public int TotalDevicesCountDisplayebale
		{
			get
			{	return powerDevs.Count +comboDevs.Count+ hrmDevs.Count+ remoteControlDevs.Count;
			}
		}
		public int TotalDevicesCount
		{	get
			{	return powerDevs.Count + comboDevs.Count + hrmDevs.Count + kickerDevs.Count + powerBeamDevs.Count + remoteControlDevs.Count;
			}
		}

		public BLEDeviceCombo ComboDevice
		{	get
			{	if( comboDevs.Count == 0 )
					return null;
				
				foreach( BLEDeviceCombo d in comboDevs )
				{	if( d.Connected )
					{	lastCombo = d;
						break;
					}
				}
				if( lastCombo != null )
					return lastCombo;
				return comboDevs[0];

			}
		}
		public int ComboDevicesCount
		{	get
			{	return comboDevs.Count; }
		}

		
		private static DateTime BLELOG_start = DateTime.Now;

		/// <summary>
		/// Calling the getters here also updates the remembered picks. Example: with two power
		/// meters and neither connected, both have notifications renewed; once one of them
		/// connects, only that one is refreshed.
		/// </summary>
		public void Refresh()
		{	BLEDeviceHRM h = null;
			BLEDeviceCombo c = null;
			BLEPowerMeter p = null;
			BLEPowerBeam p2 = null;
			BLEKicker k = null;
			BLERemoteControl r = null;
			
			c = ComboDevice;
			if( c != null )
			{	
				if( !c.Connected )
				{	foreach( BLEDevice cc in comboDevs )
						cc.ReFreshNotifiing();
				}
				else
					c.ReFreshNotifiing();
			}
			h = HeartRateDevice;
			if( h != null )
			{	
				if( !h.Connected )
				{	foreach( BLEDevice cc in hrmDevs )
						cc.ReFreshNotifiing();
				}
				else
					h.ReFreshNotifiing();
			}

			p = PowerDevice;
			if( p != null )
			{	
				if( !p.Connected )
				{	foreach( BLEDevice cc in powerDevs )
						cc.ReFreshNotifiing();
				}
				else
					p.ReFreshNotifiing();
			}
			p2 = PowerBeamDevice;
			if( p2 != null )
			{	
				if( !p2.Connected )
				{	foreach( BLEDevice cc in powerBeamDevs )
						cc.ReFreshNotifiing();
				}
				else
					p2.ReFreshNotifiing();
			}
			k = KickerDevice;
			if( k != null )
			{	
				if( !k.Connected )
				{	foreach( BLEDevice cc in kickerDevs )
						cc.ReFreshNotifiing();
				}
				else
					k.ReFreshNotifiing();
			}
			r = RemoteControlDevice;
			if( r != null )
			{	
				if( !r.Connected )
				{	foreach( BLEDevice cc in remoteControlDevs )
						cc.ReFreshNotifiing();
				}
				else
					r.ReFreshNotifiing();
			}
			
		}	
	}
}
