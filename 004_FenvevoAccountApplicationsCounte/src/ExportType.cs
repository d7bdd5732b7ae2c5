/*
 * Enumerates what a counter report exports; the counter report jobs pass All.
 */
namespace Fenvevo.Account.Applications.CounterReport
{
    public enum ExportType
    {
        AccountingInformation,
        CounterInformation,
        AccountID,
        All
    }
}
