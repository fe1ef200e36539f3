using WealthLab;

namespace MileVio.RTTManager
{
    /// <summary>
    /// An account as the settings file keeps it: the platform's account with its margin factor.
    /// </summary>
    public class RTTAccount : Account
    {
        public int MarginFactor { get; set; }
    }
}
