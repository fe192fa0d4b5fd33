/*
 * Swaps two variables through references and orders a comparable pair ascending, reporting whether
 * an exchange happened and moving a lone null to the second slot.
 */
using System;

namespace At.Soldera.Sms2.Shared.Utils.Maths {
     public static class NumberUtils {
          #region swap

          public static void Swap<T>( ref T a, ref T b ) {
               var t = a;
               a = b;
               b = t;
          }

          /// <summary>
          /// min, max
          /// If min > max, min and max are swapped
          /// </summary>
          /// <param name="min">The minimum.</param>
          /// <param name="max">The maximum.</param>
          public static bool SwapMinMax<T>( ref T min, ref T max ) where T : IComparable<T> {
               // True is returned only when an exchange took place; for a value type T these null
               // checks never match.
               if( min == null ) {
                    if( max == null ) {
                         //error
                         return false;
                    }
                    //min is null, max is not
                    Swap( ref min, ref max );
                    return true;
               }
               if( max == null ) {
                    //max is null, min is not
                    //error
                    return false;
               }
               //both are not null
               if( min.CompareTo( max ) > 0 ) {
                    //min > max
                    Swap( ref min, ref max );
                    // Example: min 5, max 2 become min 2, max 5 and true is returned; equal values
                    // give false.
                    return true;
               }
               return false;
          }
          #endregion


     }
}
