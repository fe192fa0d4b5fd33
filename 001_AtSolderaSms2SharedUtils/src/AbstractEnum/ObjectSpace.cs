/*
 * Status codes for objects. Negative values cover template, removed, hidden and disabled states;
 * zero and positive values cover pending and active ones. The numbers have gaps (-7, -2, 12 and 13
 * are undefined), so check stored integers with Enum.IsDefined before casting.
 */
namespace At.Soldera.Sms2.Shared.Utils.AbstractEnum
{
    public enum ObjectSpace
    {
        SiteTemplate = -101,
        Template = -100,
        TemplateIntern = -99,
        Future = -20,
        Invalid = -13, // not in online database
        Temporary = -12, // not in online database
        Deleted = -11,
        Rejected = -10,
        Undeployed = -9,
        Secret = -8,
        Factory = -6,
        Concealed = -5,
        Hidden = -4,
        Nascency = -3,
        Disabled = -1,
        Pending = 0,
        Approved = 1,
        New = 2,
        Idle = 3,
        Mandatory = 4,
        Derived = 5,
        DVS = 6,
        Mapped = 7,
        Intern = 8,
        Fixed = 9,
        AutoStored = 10,
        Innavigable = 11,
        SiteMandatory = 14,
    }
}
