namespace Fenvevo.Core.Workbench
{
    /// <summary>The ids of the account manager views (their ids in the add-in file).</summary>
    public static class ViewType
    {
        public const string Accounts = "Accounts";
        public const string AccountingDevices = "AccountingDevices";
    }

    /// <summary>Keys of a quick view's properties: the shown columns and the sort column.</summary>
    public static class QVProperty
    {
        public const string Columns = "Columns";
        public const string SortColumn = "SortColumn";
    }
}
