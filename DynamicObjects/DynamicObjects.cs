/*
 * The types of the system's dynamic object model that the contracts of 004 and 005 name as
 * parameters, results, properties and known types. The model itself belongs to the larger system;
 * no member of these types is used by these libraries, so each is an empty data contract.
 */
using System;
using System.Runtime.Serialization;

namespace At.Soldera.Sms2.Shared.DynamicObjects.Element
{
    /// <summary>
    /// A data contract with no data members, so DataContractSerializer writes an empty element and
    /// only the type's contract name crosses the wire; [Serializable] lets binary formatters handle
    /// it too.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SmsObjectId
    {
    }

    [Serializable]
    [DataContract]
    public class SmsState
    {
    }

    [Serializable]
    [DataContract]
    public class EventId
    {
    }

    [Serializable]
    [DataContract]
    public class Uplink
    {
    }

    [Serializable]
    [DataContract]
    public class Downlink
    {
    }

    /// <summary>
    /// The contract name comes from the class name and its CLR namespace, so renaming or moving one
    /// of these classes changes what peers must expect.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserComment
    {
    }

    [Serializable]
    [DataContract]
    public class LogbookComment
    {
    }

    [Serializable]
    [DataContract]
    public class InitiationData
    {
    }

    [Serializable]
    [DataContract]
    public class MetaStatusBits
    {
    }
}

namespace At.Soldera.Sms2.Shared.DynamicObjects.Message
{
    [Serializable]
    [DataContract]
    public class SmsEvent
    {
    }

    /// <summary>
    /// A class despite its name, so it serializes as an empty element, not as an enum value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EnumMessageSemantics
    {
    }

    [Serializable]
    [DataContract]
    public class MetaStatusUpdate
    {
    }

    [Serializable]
    [DataContract]
    public class UserCommentMessage
    {
    }

    [Serializable]
    [DataContract]
    public class ConfigMinutesMessage
    {
    }
}

namespace At.Soldera.Sms2.Shared.DynamicObjects.Archive
{
    [Serializable]
    [DataContract]
    public class ArchiveEntryType
    {
    }
}

namespace At.Soldera.Sms2.Shared.DynamicObjects.Diagnostic
{
    [Serializable]
    [DataContract]
    public class DiagnosticMethodInfo
    {
    }

    /// <summary>
    /// The wire name is the class name exactly as spelled.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DiagnosticParameterTyp
    {
    }
}

namespace At.Soldera.Sms2.Shared.DynamicObjects.Automation
{
    [Serializable]
    [DataContract]
    public class AutomationData
    {
    }
}

namespace At.Soldera.Sms2.Shared.DynamicObjects.Subsystem
{
    /// <summary>
    /// Like the others here, an instance carries no state, so every instance serializes the same.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SubsystemCode
    {
    }
}

namespace At.Soldera.Sms2.Shared.DynamicObjects.Scheduler
{
    [Serializable]
    [DataContract]
    public class SchedulerMode
    {
    }

    [Serializable]
    [DataContract]
    public class SchedulerContext
    {
    }

    /// <summary>
    /// Contexts in this namespace hold no data, so passing one conveys only its type.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SchedulerDriverContext
    {
    }
}
