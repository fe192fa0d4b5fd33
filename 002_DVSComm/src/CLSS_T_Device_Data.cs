/*
 * Pairs a device-data format tag with three annex holders. The constructor starts with the EMPTY
 * tag and non-null annex objects, so callers can fill whichever annex fits the format without null
 * checks.
 */
namespace Dvs.Comm
{
    public class CLSS_T_Device_Data
    {
        #region Constructors ...

        public CLSS_T_Device_Data()
        {
            Device_Data_Format = LSS_T_Device_Data_Format.DDATFRM__EMPTY;
            Annex_C7 = new DDATFRM_C7_ANNEX();
            Annex_60 = new DDATFRM_60_ANNEX();
            Annex = new AnnexPrimitives();
        }

        #endregion Constructors ...

        #region Properties ...
        public LSS_T_Device_Data_Format Device_Data_Format { get; set; }
        public AnnexPrimitives Annex { get; set; }
        public DDATFRM_60_ANNEX Annex_60 { get; set; }
        public DDATFRM_C7_ANNEX Annex_C7 { get; set; }
        #endregion
    }
}
