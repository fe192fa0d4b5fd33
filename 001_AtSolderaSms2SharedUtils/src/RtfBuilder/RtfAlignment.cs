/*
 * Flags for RTF alignment where each row starts on its own hex digit, so TopLeft | TopRight is 5.
 */
using System;

namespace At.Soldera.Sms2.Shared.Utils.RtfBuilder {
  [Flags]
  public enum RTFAlignment {

    None         = 0,
    TopLeft      = 1,
    TopCenter    = 2,
    TopRight     = 4,
    MiddleLeft   = 16,
    MiddleCenter = 32,
    MiddleRight  = 64,
    BottomLeft   = 256,
    BottomCenter = 512,
    BottomRight  = 1024,
  }
}
