/*
 * Drives a trainer over Bluetooth LE by writing short control packets, opcode byte first and then
 * little-endian values, to one characteristic found on the power meter device returned by
 * BLEManager.SharedManager. The public setters trainerSetSimMode, trainerSetGrade and
 * trainerSetErgMode each build a payload into a shared field, choose between a 7-byte and a 3-byte
 * layout, and start a background thread running WriteCall. WriteCall finds the characteristic,
 * enables its descriptor through MakeWritableCheck and sends the payload. The thread field doubles
 * as a busy flag, so a new command is dropped while a write is in flight. Grade only goes out
 * after sim mode has been confirmed through ConfirmSimMode for the same rider weight.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using ANT_Managed_Library;

namespace Device.BLE
{
	/// <summary>
	/// Has no GATT connection of its own here; readiness and all writes go through the power meter
	/// device.
	/// </summary>
	public class BLEKicker:BLEDevice
	{	public BLEKicker(int dIndex)
		{	devTypeGuid = API.GUID_KICKER;
			Init(dIndex);
		}
		/// <summary>
		/// True only when BLEManager currently returns a power meter and that meter is connected;
		/// the kicker's own link plays no part.
		/// </summary>
		public override bool Connected
		{	get
			{	BLEPowerMeter p = BLEManager.SharedManager.PowerDevice;
				return p != null && p.Connected;
			}
		}
		/// <summary>
		/// Values are the first byte of each payload; the shown code sends only SET_SIM_MODE,
		/// SET_GRADE and SET_ERG_MODE.
		/// </summary>
		public enum  wf_wcpmcp_op_code_t
		{
			WF_WCPMCP_OPCODE_RESPONSE =1,
			WF_WCPMCP_OPCODE_RESERVED_02 =2,

			WF_WCPMCP_OPCODE_FACTORY_CALIBRATE =3,
			WF_WCPMCP_OPCODE_SET_SLOPE =4,
			WF_WCPMCP_OPCODE_SET_TEMP_SLOPE =5,
			WF_WCPMCP_OPCODE_ENABLE_ANT_RADIO =6,
			WF_WCPMCP_OPCODE_ASSIGN_DEVICE_INFO =7,
			WF_WCPMCP_OPCODE_READ_TEMPERATURE =8,
			WF_WCPMCP_OPCODE_READ_CALIBRATION =9,
			WF_WCPMCP_OPCODE_READ_DEVICE_INFO =10,

			WF_WCPMCP_OPCODE_RESERVED_20 =32,
			WF_WCPMCP_OPCODE_READ_ACCELEROMETER =33,

			WF_WCPMCP_OPCODE_TRAINER_SET_RESISTANCE_MODE =64,
			WF_WCPMCP_OPCODE_TRAINER_SET_STANDARD_MODE =65,
			WF_WCPMCP_OPCODE_TRAINER_SET_ERG_MODE =66,
			WF_WCPMCP_OPCODE_TRAINER_SET_SIM_MODE =67,
			WF_WCPMCP_OPCODE_TRAINER_SET_CRR =68,
			WF_WCPMCP_OPCODE_TRAINER_SET_C =69,
			WF_WCPMCP_OPCODE_TRAINER_SET_GRADE =70,

			WF_WCPMCP_OPCODE_TRAINER_SET_WIND_SPEED =71,
			WF_WCPMCP_OPCODE_TRAINER_SET_WHEEL_CIRCUMFERENCE =72,
			WF_WCPMCP_OPCODE_TRAINER_INIT_SPINDOWN =73,
			WF_WCPMCP_OPCODE_TRAINER_READ_MODE =74,
			WF_WCPMCP_OPCODE_TRAINER_CONNECT_ANT_SENSOR =79,
			WF_WCPMCP_OPCODE_TRAINER_TEST_OP =80,

			WF_WCPMCP_OPCODE_TRAINER_SPINDOWN_RESULT =90,

			WF_WCPMCP_OPCODE_KURT_SET_DRIVE_CIRCUMFERENCE =128,
			WF_WCPMCP_OPCODE_KURT_SET_SPINDOWN_PARAMS =129,
			WF_WCPMCP_OPCODE_KURT_SET_DRAG_PARAMS =130,
			WF_WCPMCP_OPCODE_KURT_SET_MOMENT_OF_INERTIA =131,

			WF_WCPMCP_OPCODE_KURT_SPINDOWN_RESULT =138
		}
		public enum  wf_wcpmcp_response_t
		{
			WF_WCPMCP_RESPONSE_RESERVED =0,
			WF_WCPMCP_RESPONSE_SUCCESS =1,
			WF_WCPMCP_RESPONSE_OPCODE_NOT_SUPPORTED =2,
			WF_WCPMCP_RESPONSE_UNSPECIFIED_ERROR =3,
			WF_WCPMCP_RESPONSE_AUTHENTICATE_FAILED =4,
			WF_WCPMCP_RESPONSE_CALIBRATION_ERROR =5,
			WF_WCPMCP_RESPONSE_TRAINER_ERROR =64
		}
		/// <summary>
		/// Each value is a single distinct bit, so several can be combined into one mask.
		/// </summary>
		public enum WFWCPMCPResponeTo_t
		{
			WF_WCPMCP_RESPONSE_TO_NONE =0,
			WF_WCPMCP_RESPONSE_TO_FACTORY_CALIBRATE =0x01,
			WF_WCPMCP_RESPONSE_TO_SET_SLOPE =0x02,
			WF_WCPMCP_RESPONSE_TO_SET_TEMP_SLOPE =0x04,
			WF_WCPMCP_RESPONSE_TO_ENABLE_ANT_RADIO =0x08,
			WF_WCPMCP_RESPONSE_TO_ASSIGN_DEVICE_INFO =0x10,
			WF_WCPMCP_RESPONSE_TO_READ_TEMPERATURE =0x20,
			WF_WCPMCP_RESPONSE_TO_READ_CALIBRATION =0x40,
			WF_WCPMCP_RESPONSE_TO_READ_DEVICE_INFO =0x80,
			WF_WCPMCP_RESPONSE_TO_READ_ACCELEROMETER =0x100,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_RESISTANCE_MODE =0x200,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_STANDARD_MODE =0x400,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_ERG_MODE =0x800,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_SIM_MODE =0x1000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_CRR =0x2000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_C =0x4000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_GRADE =0x8000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_INIT_SPINDOWN =0x10000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_WIND_SPEED =0x20000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_SET_WHEEL_CIRCUMFERENCE =0x40000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_READ_MODE =0x80000,
			WF_WCPMCP_RESPONSE_TO_CONNECT_ANT_SENSOR =0x100000,
			WF_WCPMCP_RESPONSE_TO_TRAINER_TEST_OP =0x200000,
			WF_WCPMCP_RESPONSE_TO_KURT_SET_DRIVE_CIRCUMFERENCE =0x400000,
			WF_WCPMCP_RESPONSE_TO_KURT_SET_SPINDOWN_PARAMS =0x800000,
			WF_WCPMCP_RESPONSE_TO_KURT_SET_DRAG_PARAMS =0x1000000,
			WF_WCPMCP_RESPONSE_TO_KURT_SET_MOMENT_OF_INERTIA =0x2000000,

		}
		const int WF_WCPMCP_TRAINER_SPINDOWN_RESULT_OFFSET =0;

		/// <summary>
		/// Byte positions within a response packet: the opcode being answered, the response code,
		/// an error byte, then parameters.
		/// </summary>
		const int WF_WCPMCP_RESPONSE_TO_OPCODE_OFFSET =0;
		const int WF_WCPMCP_RESPONSE_CODE_OFFSET =1;
		const int WF_WCPMCP_RESPONSE_ERROR_OFFSET =2;
		const int WF_WCPMCP_RESPONSE_PARAMS_OFFSET =3;

		/// <summary>
		/// Shared by grade and ERG writes, so the two together are held to one write every 2
		/// seconds.
		/// </summary>
		DateTime lastErgSet = DateTime.MinValue;
		DateTime lastWritePropSet = DateTime.MinValue;
		/// <summary>
		/// MinValue means the next sim mode request is not held back by the 10-second limit.
		/// </summary>
		DateTime simModeLastAttemp = DateTime.MinValue;
		/// <summary>
		/// 0 means sim mode is not yet confirmed, 1 is set by ConfirmSimMode and 2 by
		/// trainerSetErgMode; trainerSetGrade only sends a grade when it is 1.
		/// </summary>
		int modeSet = 0;
		/// <summary>
		/// Rider weight last sent with sim mode; a grade call with a different weight triggers a
		/// fresh sim mode request.
		/// </summary>
		float setWeight = 0;
		/// <summary>
		/// Set once the descriptor write succeeds, letting MakeWritableCheck skip its work for 120
		/// seconds.
		/// </summary>
		bool writeSet = false;
		/// <summary>
		/// Non-null while a write thread is pending; every setter returns early in that case, and
		/// WriteCall clears it when done.
		/// </summary>
		System.Threading.Thread thSet = null;
		/// <summary>
		/// Pending payloads; version7 picks which one WriteCall sends, so each setter fills its
		/// buffer and sets the flag before starting the thread.
		/// </summary>
		API.BTH_LE_GATT_CHARACTERISTIC_VALUE7 ch7 = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE7();
		API.BTH_LE_GATT_CHARACTERISTIC_VALUE3 ch3 = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE3();
		bool version7 = false;


		/// <summary>
		/// Runs on the background thread. If there is no connected power meter it gives up and
		/// clears thSet so later commands can go out; the pending payload is then dropped.
		/// </summary>
		void WriteCall()
		{	if( thSet == null )
				return;
			BLEPowerMeter p = BLEManager.SharedManager.PowerDevice;
			if( p == null || !p.Connected )
			{	thSet = null;
				return;
			}
			IntPtr h = p.BLE_Handle.DangerousGetHandle();
			API.BTH_LE_GATT_CHARACTERISTIC ch,chSet;
			
			// Every characteristic whose UUID matches the kicker's gets the same write, not just
			// the first.
			foreach( API.BTH_LE_GATT_CHARACTERISTIC c in p.BLE_Characteristics )
			{	
				ch = c;
				Guid g = ch.CharacteristicUuid.LongUuid;
				

				if( g.CompareTo( API.GUID_CHAR_KICKER ) == 0 )
				{	
					chSet = ch;
					MakeWritableCheck( chSet, h );
					if( version7 )
						API.BluetoothGATTSetCharacteristicValue7( h, ref chSet,ref ch7,0, (ushort)0 );
					else
						API.BluetoothGATTSetCharacteristicValue3( h, ref chSet,ref ch3,0, (ushort)0 );
			
				}
			}
			// Cleared after the loop even when no matching characteristic was found.
			thSet = null;
		
		}
		/// <summary>
		/// Clearing the timestamp lets an immediate sim mode retry through if the mode is later
		/// reset.
		/// </summary>
		public void ConfirmSimMode()
		{	modeSet = 1;
			simModeLastAttemp = DateTime.MinValue;
		}
		/// <summary>
		/// Skipped while a write is pending or if the last attempt was under 10 seconds ago.
		/// Example for weight 75.5: 7550 is 29*256 + 126, so the bytes are 67, 126, 29, then 40, 0
		/// for the fixed cRR value and 88, 2 for the wind speed value 600.
		/// </summary>
		public void trainerSetSimMode( float weight )
		{	if( thSet != null )
				return;
			TimeSpan dt = DateTime.Now.Subtract( simModeLastAttemp );
			if( dt.TotalSeconds < 10 )
				return;
			simModeLastAttemp = DateTime.Now;
	
	
			// Marks sim mode unconfirmed until ConfirmSimMode runs, so grade calls keep being
			// diverted here.
			modeSet = 0;
			setWeight = weight;
			// Weight is sent in hundredths; any finer fraction is cut off by the cast.
			ushort  w = (ushort)( 100 * setWeight );
			ushort  cRR = (ushort)( 40 );
			ushort  windSpeed = 600;


			API.BTH_LE_GATT_CHARACTERISTIC_VALUE7 ch;
			ch = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE7();
			ch.DataSize = 7;
			ch.Data1 = (byte)wf_wcpmcp_op_code_t.WF_WCPMCP_OPCODE_TRAINER_SET_SIM_MODE;
			ch.Data2 = (byte)w;
			ch.Data3 = (byte)(w/256);
			ch.Data4 = (byte)cRR;
			ch.Data5 = (byte)(cRR/256);
			ch.Data6 = (byte)windSpeed;
			ch.Data7 = (byte)((windSpeed/256));
			ch7 = ch;
			version7 = true;

			thSet = new System.Threading.Thread( new System.Threading.ThreadStart(WriteCall) );
			thSet.Start();
		}
		/// <summary>
		/// A call that diverts to sim mode sends no grade at all, so the caller must keep calling
		/// until modeSet becomes 1.
		/// </summary>
		public void trainerSetGrade( float fGrade, float weight )
		{	if( thSet != null )
				return;
			if( modeSet != 1  || setWeight != weight )
			{	trainerSetSimMode(weight);
				return;
			}
	
			if( fGrade > 1 )
				fGrade = 1;
			if( fGrade < -1 )
				fGrade = -1;
			fGrade += 1; // 0..2;
			TimeSpan dt = DateTime.Now.Subtract( lastErgSet );
			if( dt.TotalSeconds < 2 )
				return;
			lastErgSet = DateTime.Now;
			// Grade is clamped to -1..1 and shifted to 0..2, then scaled so the full range spans
			// 0..65535. For example, a grade of 0 becomes 1 * 65536 / 2 = 32768, -1 becomes 0, and
			// +1 gives 65536, which is held at 65535 before the ushort cast.
			ushort usGrade = (ushort)Math.Min( fGrade * 65536 / 2, 65535f );

			API.BTH_LE_GATT_CHARACTERISTIC_VALUE3 ch;
			ch = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE3();
			ch.DataSize = 3;
			ch.Data1 = (byte)wf_wcpmcp_op_code_t.WF_WCPMCP_OPCODE_TRAINER_SET_GRADE;
			// Low byte first: 32768 for a flat grade goes out as 0 then 128.
			ch.Data2 = (byte)usGrade;
			ch.Data3 = (byte)(usGrade/256);
			ch3 = ch;
			version7 = false;

			thSet = new System.Threading.Thread( new System.Threading.ThreadStart(WriteCall) );
			thSet.Start();
		}
		/// <summary>
		/// Sets the indication and writable flags on the first descriptor of the characteristic;
		/// the second argument is the device handle.
		/// </summary>
		void MakeWritableCheck( API.BTH_LE_GATT_CHARACTERISTIC chSet, IntPtr tst )
		{
			// After a success the descriptor is left alone for 120 seconds; while writeSet is
			// false, every write repeats the whole sequence.
			if( writeSet )
			{	TimeSpan tPassed = DateTime.Now.Subtract( lastWritePropSet );
				if( tPassed.TotalSeconds < 120 )
					return;
			}
			lastWritePropSet = DateTime.Now;
			API.BTH_LE_GATT_DESCRIPTOR[] desc = null;
			ushort s=0;
			// The first call passes no buffer and reports the descriptor count in s; the array is
			// sized from that count only when this exact status comes back.
			uint state = API.BluetoothGATTGetDescriptors(
				tst,
				ref chSet,
				(ushort)0,
				desc,
				out s,
				0);
			if( state == 0x800700EA )
			{	desc = new API.BTH_LE_GATT_DESCRIPTOR[s];
				state = API.BluetoothGATTGetDescriptors(
					tst,
					ref chSet,
					s,
					ref desc[0],
					out s,
					0);
				if( state == 0 )
				{	API.BTH_LE_GATT_DESCRIPTOR d = desc[0];
					API.BTH_LE_GATT_DESCRIPTOR_VALUE v = new API.BTH_LE_GATT_DESCRIPTOR_VALUE();
					int cnt = Marshal.SizeOf(v);
					v.DescriptorType = d.DescriptorType;
					v.DescriptorUuid = d.DescriptorUuid;
					v.IsAuxiliariesWritable = 1;            
					v.IsSubscribeToIndication = 1;       
					state = API.BluetoothGATTSetDescriptorValue(
						tst,
						ref d,
						ref v,0);
					if( state == 0 )
					{	writeSet = true;
						Console.Out.WriteLine( "write set OK");
					}
					else
					{	modeSet = 0;
						writeSet = false;
						Console.Out.WriteLine( string.Format("write set FAIL {0:x}", state));
					}
				}

			}

		}

		/// <summary>
		/// modeSet becomes 2 and the sim mode timer is cleared even if the 2-second limit then
		/// skips this write. Example: 250 W is sent as 66, 250, 0.
		/// </summary>
		public void trainerSetErgMode( ushort usWatts )
		{	if( thSet != null )
				return;
			modeSet= 2;
			simModeLastAttemp = DateTime.MinValue;
			TimeSpan dt = DateTime.Now.Subtract( lastErgSet );
			if( dt.TotalSeconds < 2 )
				return;
			lastErgSet = DateTime.Now;
			

			API.BTH_LE_GATT_CHARACTERISTIC_VALUE3 ch;
			ch = new API.BTH_LE_GATT_CHARACTERISTIC_VALUE3();
			ch.DataSize = 3;
			ch.Data1 = (byte)wf_wcpmcp_op_code_t.WF_WCPMCP_OPCODE_TRAINER_SET_ERG_MODE;
			ch.Data2 = (byte)usWatts;
			ch.Data3 = (byte)(usWatts/256);
			ch3 = ch;
			version7 = false;

			thSet = new System.Threading.Thread( new System.Threading.ThreadStart(WriteCall) );
			thSet.Start();

		
		}
	}
}
