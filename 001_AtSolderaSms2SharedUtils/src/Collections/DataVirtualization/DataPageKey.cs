/*
 * Identifies a cached data page by page index plus Guid key.
 */
using System;

namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization
{
    public struct DataPageKey
    {
        public Int32 PageIndex;
        public Guid HashKey;
    }
}
