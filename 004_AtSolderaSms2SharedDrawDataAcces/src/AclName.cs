namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// All ACL names supported by the application
    /// </summary>
    public enum AclName
    {
        EDIT_F3003,
        EDIT_STD_SYMBOL,
        EDIT_CAD_LAYER_MAPPING
    }
}
