namespace At.Soldera.Sms2.Shared.Utils
{
    /// <summary>
    /// Combines the hash codes of several values into one, for GetHashCode overrides.
    /// </summary>
    public static class Hashing
    {
        public static int Hash(params object[] values)
        {
            unchecked
            {
                int hash = 17;
                foreach (var value in values)
                {
                    hash = hash * 31 + (value == null ? 0 : value.GetHashCode());
                }
                return hash;
            }
        }
    }
}
