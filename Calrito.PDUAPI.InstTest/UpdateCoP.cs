/*
 * Creates an update-parameter primitive that has no payload and sets no control data of its own.
 */
using Calrito.PDUAPI.Interface;

// ComPrimitive Type PDU_COPT_UPDATEPARAM
namespace Calrito.PDUAPI.InstTest
{
	internal class UpdateCoP : ComPrimitive
	{
		// Constructors
		public UpdateCoP()
			:base(T_PDU_COPT.PDU_COPT_UPDATEPARAM)
		{}
	}
}
