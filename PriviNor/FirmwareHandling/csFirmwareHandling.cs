/*
 * Wraps native firmware-flashing objects in managed classes, and each class holds a raw pointer to
 * its native counterpart. A caller opens an image as FirmwareHandling, builds a Comfort on a
 * Connection, hands it a policy through SetUpdatePolicy, and then calls Flash. A policy chooses,
 * part by part, whether the BasicUpdater writes that part, and it ends the run through Finish.
 * Each wrapper that creates its native object frees it with DeleteObject, either in Dispose or in
 * its finalizer. The two derived policies share their base's pointer and only clear their own
 * typed copy of it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using PriviNor;
using PriviNor.ConnectionHandling;

namespace PriviNor.FirmwareHandling
{
    public abstract partial class BasicPolicy : IDisposable
    {
        /// <summary>
        /// Set once in the constructor. Derived policies cast this same address, and only this
        /// class deletes it; SetUpdatePolicy reads into it at byte offset 4.
        /// </summary>
        internal unsafe NativeBasicPolicy* m_data;

        /// <summary>
        /// Runs before any derived constructor, so m_data is already set when UpdatePolicyIfNew or
        /// UpdatePolicyAlways casts it. The managed instance itself is passed to NewPolicy.
        /// </summary>
        protected unsafe BasicPolicy()
        {
            m_data = FirmwareHandlingNativeExternal.NewPolicy(this);
        }

        /// <summary>
        /// Clears the field after freeing, so m_data no longer refers to the deleted native object.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            FirmwareHandlingNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
        /// <summary>
        /// Both shown implementations end the run here by calling updater.Finish.
        /// </summary>
        public abstract void PolicyFulfilled(BasicUpdater updater);
        
        /// <summary>
        /// An implementation decides for this one part whether to call updater.Update; doing
        /// nothing leaves the part unwritten.
        /// </summary>
        public abstract void UpdatePart(PolicyUpdatePart part, BasicUpdater updater);
        
        /// <summary>
        /// Frees the native policy only when Dispose was not called, because Dispose suppresses
        /// finalization.
        /// </summary>
        ~BasicPolicy()
        {
            this.Destruct();
        }
        
        private void Destruct()
        {
            this.ReleaseNative();
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Destruct();
            }
            else
            {
                this.Destruct();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            // Stops the finalizer from releasing the native object a second time.
            GC.SuppressFinalize(this);
        }
    }
    public partial class BasicUpdater : IDisposable
    {
        /// <summary>
        /// Received from the native side rather than created here, yet this wrapper still deletes
        /// it on Dispose or finalization.
        /// </summary>
        internal unsafe NativeBasicUpdater* m_data;

        /// <summary>
        /// The native side creates the updater of a flash and hands it to the policy.
        /// </summary>
        internal unsafe BasicUpdater(NativeBasicUpdater* data)
        {
            m_data = data;
        }

        private unsafe int Handle
        {
            // Reads a 32-bit int at byte offset 4 of the native updater. Every updater call goes
            // through here, so none of them may run after Dispose has set m_data to null.
            get { return *(int*)((byte*)m_data + 4); }
        }

        /// <summary>
        /// How many parts the image being flashed holds.
        /// </summary>
        public int PartCount
        {
            get { return FirmwareHandlingNativeExternal.UpdaterPartCount(Handle); }
        }

        /// <summary>
        /// Whether the image holds a newer version of the part than the VCI.
        /// </summary>
        public bool IsNewer(PolicyUpdatePart part)
        {
            return FirmwareHandlingNativeExternal.UpdaterIsNewer(Handle, part);
        }

        /// <summary>
        /// Writes the part of the image into the VCI.
        /// </summary>
        public void Update(PolicyUpdatePart part)
        {
            FirmwareHandlingNativeExternal.UpdaterUpdate(Handle, part);
        }

        /// <summary>
        /// Ends the flash; a VCI that got new parts restarts.
        /// </summary>
        public void Finish()
        {
            FirmwareHandlingNativeExternal.UpdaterFinish(Handle);
        }

        private unsafe void ReleaseNative()
        {
            FirmwareHandlingNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
        ~BasicUpdater()
        {
            this.Destruct();
        }
        
        private void Destruct()
        {
            this.ReleaseNative();
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Destruct();
            }
            else
            {
                this.Destruct();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Members take the values 0 to 4 in declaration order, so reordering them changes the values
    /// the native calls receive.
    /// </summary>
    public enum PolicyUpdatePart
    {
        POLICY_UPDATE_PART_PARTITION_TABLE,
        POLICY_UPDATE_PART_BOOTLOADER,
        POLICY_UPDATE_PART_OPERATING_SYSTEM,
        POLICY_UPDATE_PART_FIRMWARE_APPLICATION,
        POLICY_UPDATE_PART_COPROCESSOR_APPLICATION,
    }
    public partial class UpdatePolicyIfNew : BasicPolicy
    {
        /// <summary>
        /// Hides the base field. It holds the same address as base.m_data, cast to the derived
        /// native type, and is never passed to DeleteObject.
        /// </summary>
        private unsafe NativeUpdatePolicyIfNew* m_data;

        public unsafe UpdatePolicyIfNew()
        {
            m_data = (NativeUpdatePolicyIfNew*)base.m_data;
        }

        /// <summary>
        /// The policy's native object belongs to BasicPolicy, which frees it.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            m_data = null;
        }

        /// <summary>
        /// A part is written only when the image holds a newer version than the VCI.
        /// </summary>
        public override void UpdatePart(PolicyUpdatePart part, BasicUpdater updater)
        {
            // For example, if IsNewer reports false for the bootloader, that part is skipped and
            // the updater keeps its current bootloader.
            if (updater.IsNewer(part))
            {
                updater.Update(part);
            }
        }

        public override void PolicyFulfilled(BasicUpdater updater)
        {
            updater.Finish();
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
             // The disposing path goes through Destruct and the finalizer path calls ReleaseNative
             // directly; both only null this class's pointer. The finally blocks make the base
             // class free the shared native object even if the first step throws.
             if (disposing)
            {
                try
                {
                    this.Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.ReleaseNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        
        ~UpdatePolicyIfNew()
        {
            // Only nulls the typed pointer; the base finalizer that runs after it frees the native
            // object.
            this.Destruct();
        }
        
        private void Destruct()
        {
            this.ReleaseNative();
        }
    }
    public partial class UpdatePolicyAlways : BasicPolicy
    {
        /// <summary>
        /// Same arrangement as in UpdatePolicyIfNew: an alias of base.m_data that this class never
        /// frees.
        /// </summary>
        private unsafe NativeUpdatePolicyAlways* m_data;

        public unsafe UpdatePolicyAlways()
        {
            m_data = (NativeUpdatePolicyAlways*)base.m_data;
        }

        /// <summary>
        /// The policy's native object belongs to BasicPolicy, which frees it.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            m_data = null;
        }

        /// <summary>
        /// Every part of the image is written.
        /// </summary>
        public override void UpdatePart(PolicyUpdatePart part, BasicUpdater updater)
        {
            // There is no IsNewer check, so parts whose versions are equal or older are written
            // too.
            updater.Update(part);
        }

        public override void PolicyFulfilled(BasicUpdater updater)
        {
            updater.Finish();
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
             if (disposing)
            {
                try
                {
                    this.Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.ReleaseNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        
        ~UpdatePolicyAlways()
        {
            this.Destruct();
        }
        
        private void Destruct()
        {
            this.ReleaseNative();
        }
    }
    public partial class Comfort : global::PriviNor.CommandProcessor.Comfort
    {
        /// <summary>
        /// This hides the inherited m_data, so this.m_data in SetUpdatePolicy means this
        /// NativeFirmwareComfort* pointer.
        /// </summary>
        private unsafe NativeFirmwareComfort* m_data;

        /// <summary>
        /// Flashes firmware into the VCI the open connection leads to, under an update policy.
        /// </summary>
        public unsafe Comfort(Connection connection)
            : base(connection)
        {
            // The native comfort object is built from the connection's native handle, and the base
            // class separately receives the managed connection.
            m_data = FirmwareHandlingNativeExternal.NewComfort(connection.NativeHandle);
        }

        /// <summary>
        /// Flashes the image: the policy set with SetUpdatePolicy gets every part and decides
        /// which to write. False without a policy.
        /// </summary>
        public unsafe bool Flash(FirmwareHandling image)
        {
            // Reads an int at byte offset 8 of this class's own native object and passes it along
            // with the image's handle.
            return FirmwareHandlingNativeExternal.Flash(*(int*)((byte*)this.m_data + 8), image.Handle);
        }

        private unsafe void ReleaseNative()
        {
            FirmwareHandlingNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
             // Frees this class's native comfort object first; the finally blocks then hand the
             // inherited cleanup to the base class.
             if (disposing)
            {
                try
                {
                    this.Destruct();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.ReleaseNative();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        
        ~Comfort()
        {
            this.Destruct();
        }
        
        public unsafe void SetUpdatePolicy(BasicPolicy policy)
        {
            // Passes an address 4 bytes into the policy's native object, cast as a shared pointer.
            // The policy must therefore not be disposed yet, and this call has to come before
            // Flash.
            global::Module1.SetUpdatePolicy(*(int*)((byte*)this.m_data + 8), (boost.shared_ptr_UpdatePolicy*)((byte*)policy.m_data + 4));
        }
        
        private void Destruct()
        {
            this.ReleaseNative();
        }
    }
    public partial class FirmwareHandling : IDisposable
    {
        /// <summary>
        /// Owned by this wrapper and freed in ReleaseNative.
        /// </summary>
        private unsafe NativeFirmwareHandling* m_data;

        /// <summary>
        /// A firmware image (*.sfh) and the parts it holds.
        /// </summary>
        public unsafe FirmwareHandling(string imageFile)
        {
            // The native image is opened from the given file path.
            m_data = FirmwareHandlingNativeExternal.NewImage(imageFile);
        }

        internal unsafe int Handle
        {
            // Reads an int at byte offset 4 of the native image. It is internal so that
            // Comfort.Flash can pass it on.
            get { return *(int*)((byte*)m_data + 4); }
        }

        public PolicyUpdatePart[] Parts
        {
            // Fetched from the native side on every read.
            get { return FirmwareHandlingNativeExternal.ImageParts(Handle); }
        }

        public string GetVersion(PolicyUpdatePart part)
        {
            // Asks the native image for the version string of one part.
            return FirmwareHandlingNativeExternal.ImageVersion(Handle, part);
        }

        private unsafe void ReleaseNative()
        {
            FirmwareHandlingNativeExternal.DeleteObject(m_data);
            m_data = null;
        }
        
        ~FirmwareHandling()
        {
            this.Destruct();
        }
        
        private void Destruct()
        {
            this.ReleaseNative();
        }
        
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches release the native image the same way.
            if (disposing)
            {
                this.Destruct();
            }
            else
            {
                this.Destruct();
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            // Prevents the finalizer from freeing the native image again.
            GC.SuppressFinalize(this);
        }
    }
}
