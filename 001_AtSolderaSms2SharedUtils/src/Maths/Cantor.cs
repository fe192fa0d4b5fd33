/*
 * Cantor pairing: Map folds two ints into one and Unmap recovers them, e.g. Map(1,2) = 3*4/2+2 =
 * 8, and Unmap(8) gives w = 3, y = 8-6 = 2, x = 3-2 = 1.
 */
using System;

namespace At.Soldera.Sms2.Shared.Utils.Maths
{
    public class Cantor
    {
        public static int Map(int x, int y)
        {
            return (x + y) * (x + y + 1) / 2 + y;
        }

        public static Tuple<int, int> Unmap(int z)
        {
            return new Tuple<int, int>(UnmapX(z), UnmapY(z));
        }

        public static int UnmapX(int z)
        {
            int w = (int)Math.Floor(Math.Sqrt(0.25 + 2 * z) - 0.5);
            return w - (z - w * (w + 1) / 2);
        }

        public static int UnmapY(int z)
        {
            int w = (int)Math.Floor(Math.Sqrt(0.25 + 2 * z) - 0.5);
            return z - w * (w + 1) / 2;
        }
    }
}
