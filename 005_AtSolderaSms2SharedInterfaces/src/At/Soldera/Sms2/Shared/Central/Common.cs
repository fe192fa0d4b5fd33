/*
 * Defines a handler for reporting failed, unimplemented or offline service calls, and a set of
 * serializable exceptions that carry the SmsObjectId of the affected client, some with an extra
 * timeout or retry delay. Each exception writes its extra fields in GetObjectData and reads them
 * back in the protected serialization constructor under the same keys ("Id", "ShutdownTimeout",
 * "RetryInSec"); the names and types on both sides must match, or deserialization fails. These
 * exceptions are the ones listed as known types on the service callback contracts.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using At.Soldera.Sms2.Shared.DynamicObjects.Scheduler;
using At.Soldera.Sms2.Shared.DynamicObjects.Subsystem;
using At.Soldera.Sms2.Shared.DynamicObjects.Archive;
using At.Soldera.Sms2.Shared.Utils.WCF;
using At.Soldera.Sms2.Shared.Base;
using System;
using System.Security.Principal;
using At.Soldera.Sms2.Shared.DynamicObjects.Automation;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Central;

namespace At.Soldera.Sms2.Shared.Central
{
    /// <summary>
    /// Each callback receives the sender and the reflected MethodBase of the call that failed, so
    /// one handler can serve many methods.
    /// </summary>
    public interface IMethodCallErrorHandler {
        void ServiceMethodError(object sender, System.Reflection.MethodBase method, System.Exception error);

        void NotYetImplementedError(object sender, System.Reflection.MethodBase method, System.Exception error);
        /// <summary>
        /// The exception defaults to null so an offline state can be reported even when no
        /// exception was thrown.
        /// </summary>
        void ServiceNotOnline(object sender, System.Reflection.MethodBase method, System.Exception exception = null);
    }
}

namespace At.Soldera.Sms2.Shared.Interfaces.Exceptions
{
    using System;
    using At.Soldera.Sms2.Shared.DynamicObjects.Element;

    /// <summary>
    /// Exception implements ISerializable, so every derived type that adds fields needs both this
    /// protected constructor and the GetObjectData override to carry them across a serialization
    /// boundary.
    /// </summary>
    [Serializable]
    public class ClientSecurityException : Exception
    {
        public ClientSecurityException(string message, SmsObjectId id) : base(message)
        {
            Id = id;
        }

        protected ClientSecurityException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt)
        {
            // The cast relies on GetObjectData having stored an SmsObjectId under "Id".
            Id = (SmsObjectId)info.GetValue("Id", typeof(SmsObjectId));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The base call comes first so the message and other Exception state are stored along
            // with Id.
            base.GetObjectData(info, context);
            info.AddValue("Id", Id, typeof(SmsObjectId));
        }
        public SmsObjectId Id { get; set; }
    }
    [Serializable]
    public class ClientAlreadyConnectedException : Exception
    {
        /// <summary>
        /// Default of 60 stays in effect when the two-argument constructor is used.
        /// </summary>
        private int shutdownTimeoutField = 60;

        public ClientAlreadyConnectedException(string message, SmsObjectId id) : base(message)
        {
            Id = id;
        }

        public ClientAlreadyConnectedException(string message, SmsObjectId id, int shutdownTimeout) : base(message)
        {
            Id = id;
            ShutdownTimeout = shutdownTimeout;
        }

        protected ClientAlreadyConnectedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt)
        {
            Id = (SmsObjectId)info.GetValue("Id", typeof(SmsObjectId));
            // GetInt32 throws SerializationException if no "ShutdownTimeout" entry exists in the
            // stream.
            ShutdownTimeout = info.GetInt32("ShutdownTimeout");
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Id", Id, typeof(SmsObjectId));
            info.AddValue("ShutdownTimeout", ShutdownTimeout);
        }
        public SmsObjectId Id { get; set; }

        /// <summary>
        /// The setter is private, so only the constructors can change the value after creation.
        /// </summary>
        public int ShutdownTimeout
        {
            get
            {
                return this.shutdownTimeoutField;
            }
            private set
            {
                this.shutdownTimeoutField = value;
            }
        }
    }
    /// <summary>
    /// Carries only a message and no client id.
    /// </summary>
    [Serializable]
    public class ApplicationLicenseException : Exception
    {
        public ApplicationLicenseException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// RetryInSec is stored as given; zero or negative values are not rejected.
    /// </summary>
    [Serializable]
    public class ClientRetryLaterException : Exception
    {
        public ClientRetryLaterException(string message, SmsObjectId id, int retryInSec) : base(message)
        {
            Id = id;
            RetryInSec = retryInSec;
        }

        public int RetryInSec { get; set; }

        protected ClientRetryLaterException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt)
        {
            Id = (SmsObjectId)info.GetValue("Id", typeof(SmsObjectId));
            // Read with the same key GetObjectData writes, so renaming one side alone breaks the
            // round trip.
            RetryInSec = info.GetInt32("RetryInSec");
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Id", Id, typeof(SmsObjectId));
            info.AddValue("RetryInSec", RetryInSec);
        }
        public SmsObjectId Id { get; set; }
    }
    /// <summary>
    /// Same shape as the other client exceptions: only the message and Id travel through
    /// serialization.
    /// </summary>
    [Serializable]
    public class ClientNotFoundException : Exception
    {
        public ClientNotFoundException(string message, SmsObjectId id) : base(message)
        {
            Id = id;
        }

        protected ClientNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt)
        {
            Id = (SmsObjectId)info.GetValue("Id", typeof(SmsObjectId));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Id", Id, typeof(SmsObjectId));
        }
        public SmsObjectId Id { get; set; }
    }
    [Serializable]
    public class ClientRemovedException : Exception
    {
        public ClientRemovedException(string message, SmsObjectId id) : base(message)
        {
            Id = id;
        }

        protected ClientRemovedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(info, ctxt)
        {
            Id = (SmsObjectId)info.GetValue("Id", typeof(SmsObjectId));
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Id", Id, typeof(SmsObjectId));
        }
        public SmsObjectId Id { get; set; }
    }
}
