/*
 * Font choices numbered 0 to 15 with no gaps. Arial is 0, so an RTFFont field that is never
 * assigned selects Arial.
 */
namespace At.Soldera.Sms2.Shared.Utils.RtfBuilder {
  public enum RTFFont {

    Arial        = 0,
    ArialBlack       = 1,
    BookmanOldStyle      = 2,
    Broadway       = 3,
    CenturyGothic      = 4,
    Consolas       = 5,
    CordiaNew      = 6,
    CourierNew       = 7,
    FontTimesNewRoman    = 8,
    Garamond       = 9,
    Georgia        = 10,
    Impact         = 11,
    LucidaConsole      = 12,
    Symbol         = 13,
    WingDings        = 14,
    MsSansSerif      = 15
  }
}
