/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace RaltaLia.Instruments.LVStatCom
{
    public class NAMESPACE
    {
        public NAMESPACE()
        {
        }
    }
}
