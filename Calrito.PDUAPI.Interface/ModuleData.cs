/*
 * Holds the description of one module, copied from a native PDU_MODULE_DATA record, and exposes it
 * through read-only properties.
 */
namespace Calrito.PDUAPI.Interface
{
    public class ModuleData
    {
        protected uint moduleTypeId_ = 0xfffffffe;
        protected uint hMod_ = 0xffffffff;
        protected string vendorModuleName_ = "";
        protected string vendorAdditionalInfo_ = "";
        protected T_PDU_STATUS moduleStatus_ = T_PDU_STATUS.PDU_MODST_NOT_AVAIL;

        public uint ModuleTypeId
        {
            get { return moduleTypeId_; }
        }

        public uint hMod
        {
            get { return hMod_; }
        }

        public string VendorModuleName
        {
            get { return vendorModuleName_; }
        }

        public string VendorAdditionalInfo
        {
            get { return vendorAdditionalInfo_; }
        }

        public T_PDU_STATUS ModuleStatus
        {
            get { return moduleStatus_; }
        }
        
        /// <summary>
        /// Keeps the field initialisers: empty vendor strings and a status of not available.
        /// </summary>
        public ModuleData()
        {
        }

        /// <summary>
        /// Copies each field once; the object keeps no reference to pmd afterwards.
        /// </summary>
        public ModuleData(PDU_MODULE_DATA pmd)
        {
            moduleTypeId_ = pmd.ModuleTypeId;
            hMod_ = pmd.hMod;
            vendorModuleName_ = pmd.pVendorModuleName;
            vendorAdditionalInfo_ = pmd.pVendorAdditionalInfo;
            moduleStatus_ = pmd.ModuleStatus;
        }
    }
}
