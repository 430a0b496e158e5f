using System;
using Calrito.PDUAPI.Interface;

namespace Calrito.PDUAPI.InstTest
{
	/// <summary>
	/// K-line OBD. Set 0 uses fast init (initMethod_ 2); any other set uses 5-baud init (1).
	/// SetUpStartComCoP and OnStartComResult branch on initMethod_, so BuildInitComParamSetting
	/// must run before them, as Connect ensures.
	/// </summary>
	internal class ISO_OBD_on_K_Line : Protocol
	{
		// member
		protected uint initMethod_ = 0x00000002;    // by default we init "FAST"

		// Constructors
		public ISO_OBD_on_K_Line(Module module) :
			base(module, "ISO_OBD_on_K_Line", "ISO_9141_2_UART", new PinData[] { new PinData("K", 7), new PinData("L", 15) }, new byte[] { 0x00000001 << 6, 0x00, 0x00, 0x00 }, 2)
		{ }

		// pure virtual member overrides
		protected override void BuildInitComParamSetting(uint comParamSet)
		{
			comParameterSetting_.Clear();

			if (0 == comParamSet)
			{
				initMethod_ = 2;    // fast init
			}
			else
			{
				initMethod_ = 1;    // 5Baud init
			}
			comParameterSetting_.Add(new ComParamUnum32("CP_InitializationSettings",
					api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_InitializationSettings"),
					T_PDU_PC.PDU_PC_INIT,
					initMethod_));
			comParameterSetting_.Add(new ComParamUnum32("CP_TesterPresentHandling",
					api_.GetObjectId(T_PDU_OBJT.PDU_OBJT_COMPARAM, "CP_TesterPresentHandling"),
					T_PDU_PC.PDU_PC_COM,
					0));		// tester present = manual
		}

		protected override void BuildUniqueRespIdTable()
		{
			uniqueRspIdTable_.Clear();
			uniqueRspIdTable_.Add(new EcuUniqueRespData(0xFFFFFFFE));           //any ecu response
		}

		protected override ComPrimitive SetUpStartComCoP()
		{
			ComPrimitive StartComCoP_ = null;
			// Fast init sends 0x81. A positive reply is 0xC1 (0x81 + 0x40); a negative one is 0x7F
			// 0x81.
			if (2 == initMethod_)
			{
				StartComCoP_ = new StartComCoP(new byte[] { 0x81 });    // fast init data 81h without ECU address
				StartComCoP_.Ctrl.NumReceiveCycles = -2;		// first 2 results
				StartComCoP_.Ctrl.TxFlag = T_PDU_TX_FLAG.PDU_TX_COPY_TO_TESTER;		// remember the request in the indication event - we look for the ecu id
				StartComCoP_.Ctrl.ExpectedResponseArray = new ExpectedResponse[]{
				new ExpectedResponse( 0x01, PDU_EXP_RESPONSE_TYPE.EXP_POSITIVE, new byte[]{0xFF}, new byte[]{0xC1}, null),
				new ExpectedResponse( 0x02, PDU_EXP_RESPONSE_TYPE.EXP_NEGATIVE, new byte[]{0xFF,0xFF}, new byte[]{0x7F,0x81}, null) };
			}
			else
			{
				// The 5-baud start sends no payload.
				StartComCoP_ = new StartComCoP();
				StartComCoP_.Ctrl.NumReceiveCycles = 1;		// 5 Baud init will not generate any response
				StartComCoP_.Ctrl.TxFlag = T_PDU_TX_FLAG.PDU_TX_COPY_TO_TESTER;		// remember the request in the indication event - we look for the ecu id
			}
			return StartComCoP_;
		}

		protected override bool OnStartComResult(ResultEventItem item)
		{
			if (2 == initMethod_)
			{
				if (item.IsTxIndication)
				{
					log_.Log(" * Fast Init - StartCommunication request transmitted.");
				}
				else if (item.IsMsgReceived)
				{
					log_.Log(" * Fast Init - StartCommunication Response received");
					// The ECU address is the third header byte, so at least three header bytes are
					// required.
					if ((null != item.ExtraInfo) && (3 <= item.ExtraInfo.NumHeaderBytes))
					{
						log_.Log(String.Format("  -> ECU address 0x{0:X}", item.ExtraInfo.HeaderBytes[2]));
					}
					// Key bytes follow the 0xC1 response byte and are read only for the positive
					// acceptance ID 1.
					if ((1 == item.AcceptanceId) && (null != item.DataBytes) && (3 <= item.DataBytes.Length))
					{
						byte keyByte1 = item.DataBytes[1];
						byte keyByte2 = item.DataBytes[2];
						log_.Log(String.Format("  -> Keybytes 0x{0:X}, 0x{1:X}", keyByte1, keyByte2));
					}
				}
			}
			else if ((null != item.DataBytes) && (2 <= item.DataBytes.Length))
			{
				// With 5-baud init, the first two data bytes are the key bytes.
				byte keyByte1 = item.DataBytes[0];
				byte keyByte2 = item.DataBytes[1];
				log_.Log(string.Format(" * 5Baud Init done. Keybytes 0x{0:X}, 0x{1:X}", keyByte1, keyByte2));
			}
			// Always true, so every result is dequeued.
			return true ;
		}
	}
}
