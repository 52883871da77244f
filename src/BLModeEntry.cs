/*
 * Declares enums that choose AC, DC or combined voltage and current modes.
 */
namespace RaltaLia.Instruments.LVStatCom
{
    public enum VoltageModeSel
    {
        AC,
        DC,
        ACAndDC
    }

    public enum VoltageMode
    {
        AC,
        DC
    }

    public enum CurrentMode
    {
        AC,
        DC
    }

   
}
