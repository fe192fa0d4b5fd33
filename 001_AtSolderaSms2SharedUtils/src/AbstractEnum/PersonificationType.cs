/*
 * Personification channel kinds: none, any, cell phone, online access or e-mail.
 */
namespace At.Soldera.Sms2.Shared.Utils.AbstractEnum
{
    public enum PersonificationType
    {
        None = 0,
        Any   = 1,
        CellPhone = 2,
        OnlineAccess = 3,
        EMail = 4
    }
}
