/*
 * Kinds of change an event can report: insert, update or delete.
 */
namespace Fenvevo.Account.Data.AccountInfoData
{
    internal enum EventType
    {
        Insert,
        Update,
        Delete
    }
}
