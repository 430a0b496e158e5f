using Calrito.PDUAPI.Interface;
using System;

namespace Calrito.PDUAPI.InstTest
{
	/// <summary>
	/// CAN OBD protocol with two com parameter sets. Set 0 uses 11-bit functional request ID 0x7DF;
	/// any other set uses 29-bit ID 0x18DB33F1. CheckConnection tries them in that order.
	/// </summary>
	internal class ISO_OBD_on_ISO_15765_4 : Protocol
	{
		// member
		ComParamUnum32 cpBaudrate_				= new ComParamUnum32("CP_Baudrate",			T_PDU_PC.PDU_PC_BUSTYPE,	0);


		// Constructors
		public ISO_OBD_on_ISO_15765_4(Module module, UInt32 pinHI, UInt32 pinLO) :
			base(module, "ISO_OBD_on_ISO_15765_4", "ISO_11898_2_DWCAN", new PinData[] { new PinData("HI", pinHI), new PinData("LOW", pinLO) }, new byte[] { 0x00000001 << 6, 0x00, 0x00, 0x00 }, 2)
		{ }
		/// <summary>
		/// Uses default pins 6 (HI) and 14 (LOW). The first create-flag byte is 1 &lt;&lt; 6 =
		/// 0x40.
		/// </summary>
		public ISO_OBD_on_ISO_15765_4(Module module) :
			base(module, "ISO_OBD_on_ISO_15765_4", "ISO_11898_2_DWCAN", new PinData[] { new PinData("HI", 6), new PinData("LOW", 14) }, new byte[] { 0x00000001 << 6, 0x00, 0x00, 0x00 }, 2)
		{ }


		// pure virtual member overrides
		protected override void BuildInitComParamSetting(uint comParamSet)
		{
			// Cleared so that a second attempt with the other set does not keep parameters from
			// the first.
			comParameterSetting_.Clear();

			// tell ComParam (for once) its refID
			cpBaudrate_.Id = api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_Baudrate");

			// A baud rate of 0 means none was configured or read back yet. In that case 500000 is
			// sent, along with a record listing 500000 and 250000. Once a rate is known, the
			// record is sent with null data.
			if (0 == cpBaudrate_.Data)  //test default
			{
				// CP_CanBaudrateRecord  type DR,UL,SI  [same id as CP_CanDesiredBaudrate]
				ComParamLongField CP_CanBaudrateRecord = new ComParamLongField("CP_CanBaudrateRecord",
						api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanBaudrateRecord"),
						T_PDU_PC.PDU_PC_BUSTYPE,
						new uint[] { 500000, 250000 });

				// provide default as its a core parameter - this should not be necessary - but there are vehicles on journey
				cpBaudrate_.Data = 500000;
				comParameterSetting_.Add(cpBaudrate_);    // falls keine angabe dann default
				comParameterSetting_.Add(CP_CanBaudrateRecord);    // falls keine angabe dann default
			}
			else
			{
				comParameterSetting_.Add(cpBaudrate_);						// if given take this value	
				comParameterSetting_.Add(new ComParamLongField("CP_CanBaudrateRecord",	//this should not be necessary - but there are vehicles on journey
					api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanBaudrateRecord"),
					T_PDU_PC.PDU_PC_BUSTYPE,
					null));
			}
			// CP_TransmitIndEnable  type DL,SI   [same id as CP_TransmitPeriodicIndicationEnable]
			comParameterSetting_.Add(new ComParamUnum32("CP_TransmitIndEnable",
					api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_TransmitIndEnable"),
					T_PDU_PC.PDU_PC_COM,
					1));
			// CP_RequestAddrMode  type DL,SI    [same id as CP_ConfigFlags]
			comParameterSetting_.Add(new ComParamUnum32("CP_RequestAddrMode",
					api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_RequestAddrMode"),
					T_PDU_PC.PDU_PC_COM,
					2));		// extended addressing
			// Only 0 selects 11-bit identifiers; every other set number selects 29-bit.
			if (0 == comParamSet)
			{
				// CP_CanFuncReqFormat  type DL, SI   [same id as CP_CanPhysReqFormat ]
				comParameterSetting_.Add(new ComParamUnum32("CP_CanFuncReqFormat",
						api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanFuncReqFormat"),
						T_PDU_PC.PDU_PC_COM,
						5));		// 11bit can identifier
				// CP_CanFuncReqId  DL,SI      [same id as CP_CanPhysReqId]
				comParameterSetting_.Add(new ComParamUnum32("CP_CanFuncReqId",
						api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanFuncReqId"),
						T_PDU_PC.PDU_PC_COM,
						0x000007DF));		// request from tester (diag. device) no response from ecu
			}
			else
			{
				// CP_CanFuncReqFormat  type DL, SI   [same id as CP_CanPhysReqFormat ]
				comParameterSetting_.Add(new ComParamUnum32("CP_CanFuncReqFormat",
						api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanFuncReqFormat"),
						T_PDU_PC.PDU_PC_COM,
						7));		// 29bit can identifier
				// CP_CanFuncReqId  DL,SI      [same id as CP_CanPhysReqId]
				comParameterSetting_.Add(new ComParamUnum32("CP_CanFuncReqId",
						api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_CanFuncReqId"),
						T_PDU_PC.PDU_PC_COM,
						0x18DB33F1)); // default request from tester extended id
			}
		}

		protected override void BuildUniqueRespIdTable()
		{
			uniqueRspIdTable_.Clear();
			// Cleared first so that repeated Connect calls do not pile up entries.
			uniqueRspIdTable_.Add(new EcuUniqueRespData(0xFFFFFFFE));			//any response from ecu!
		}

		protected override ComPrimitive SetUpStartComCoP()
		{
			// OBD service 0x01 PID 0x00. A positive reply starts with 0x41 (0x01 + 0x40); a
			// negative one starts with 0x7F 0x01.
			ComPrimitive StartComCoP_ = new StartComCoP(new byte[] { 0x01, 0x00 });
			StartComCoP_.Ctrl.NumReceiveCycles = -2;		// first 2 results
			StartComCoP_.Ctrl.TxFlag = T_PDU_TX_FLAG.PDU_TX_COPY_TO_TESTER;		// remember the request in the indication event - we look for the ecu id
			StartComCoP_.Ctrl.ExpectedResponseArray = new ExpectedResponse[]{
				new ExpectedResponse( 0x01, PDU_EXP_RESPONSE_TYPE.EXP_POSITIVE, new byte[]{0xFF}, new byte[]{0x41}, null),
				new ExpectedResponse( 0x02, PDU_EXP_RESPONSE_TYPE.EXP_NEGATIVE, new byte[]{0xFF,0xFF}, new byte[]{0x7F,0x01}, null) };
			// Waiter for startComCOP
			Waiter StartComWaiter = new Waiter((T_PDU_RX_FLAG rxFlags) =>
				{
					// Fires only when the RESULT_READY bit is set; other rxFlags bits are ignored.
					return (int)T_PDU_RX_FLAG.PDU_RX_RESULT_READY == ((int)rxFlags & (int)T_PDU_RX_FLAG.PDU_RX_RESULT_READY);
				});
			StartComCoP_.WaitHandler = StartComWaiter;
			// StartCommunication cleared the queue before calling this, so this waiter runs before
			// CoPDoneWaiter. StartCommunication also replaces WaitHandler afterwards.
			waitHandlerQueue_.Enqueue(StartComWaiter);

			return StartComCoP_;
		}

		protected override bool OnStartComResult(ResultEventItem item)
		{
			if (item.IsTxIndication)
			{
				// On the transmit echo, reads back the baud rate the link actually uses if none
				// was set, so the next attempt sends that value.
				if (0 == cpBaudrate_.Data)
				{
					ComParamUnum32 cpBAudrate = (ComParamUnum32)(object)api_.GetComParam(module_.hMod, cLL_.hCLL, cpBaudrate_.Id);
					if (null != cpBAudrate)
					{
						cpBaudrate_.Data = cpBAudrate.Data;
					}
				}
				// Returning true lets StartCommunication dequeue the item.
				return true;
			}
			// handle other results - here we simply log - just for demonstration
			if (item.IsMsgReceived && (null != item.ExtraInfo.HeaderBytes))
			{
				// build uint32 (from byte array)
				UInt32 respECUId = 0x00000000;
				// Header bytes are read as big-endian, with the last byte lowest. For example,
				// {0x00,0x00,0x07,0xE8} gives 0x7E8.
				int headerBytesLen = item.ExtraInfo.HeaderBytes.GetUpperBound(0);
				int shift = 0x00;
				while (0 <= headerBytesLen)
				{
					respECUId |= ((UInt32)(item.ExtraInfo.HeaderBytes[headerBytesLen])) << (shift << 3);
					--headerBytesLen;
					++shift;
				}
				log_.Log(String.Format(" * Response from ECU with ID 0x{0:X} detected", respECUId));
			}

			return true;
		}
	}
}
