/*
 * Enumerations of attachment file formats and report repetition periods.
 */
namespace Fenvevo.Account.Applications.CounterReport.Data
{
    public enum FileFormat
    {
        CSV,
        XML
    }

    public enum CounterReportMode
    {
        Daily,
        Weekly,
        Monthly
    }
}
