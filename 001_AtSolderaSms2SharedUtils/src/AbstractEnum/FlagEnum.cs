using System;
using System.Linq;
using ServiceStack.Common.Extensions;

namespace At.Soldera.Sms2.Shared.Utils.AbstractEnum
{
    public class FlagEnum<T>
    {
        private int val;
        public T Value { get { return (T)(object)val; } set { val = (int)(object)value; } }

        public FlagEnum() { }
        public FlagEnum(T value) { val = (int)(object)value; }

        public void SetFlag(T flag, bool enable)
        {
            if (enable)
                val |= (int)(object)flag;
            else
                val &= ~(int)(object)flag;
        }
        public void AddFlag(T flag) { SetFlag(flag, true); }
        public void RemoveFlag(T flag) { SetFlag(flag, false); }
        public bool HasFlag(T flag)
        {
            int i = (int)(object)flag;
            return (val & i) == i;
        }
        public override string ToString()
        {
            var values = Enum.GetValues(typeof(T)).ToList<int>().Where(x => x == 0 ? val == 0 : HasFlag((T)(object)x)).Select(x => Enum.GetName(typeof(T), x));
            string result = string.Join(" | ", values.ToArray());
            return result;
        }
    }
}
