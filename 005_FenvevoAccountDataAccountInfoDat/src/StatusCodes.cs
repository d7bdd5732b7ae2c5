namespace Fenvevo.Account.Data.AccountInfoData
{
    /// <summary>
    /// An account counter's state against its limit; an account's status is its counters' states
    /// OR-ed (the ACC_LIMIT_CONSTANT_* levels of AccountInfoDBConstant).
    /// </summary>
    public enum StatusCodes
    {
        Normal = AccountInfoDBConstant.ACC_LIMIT_CONSTANT_NORMAL,
        WarningLevelExceeded = AccountInfoDBConstant.ACC_LIMIT_CONSTANT_WARNING,
        CounterExceeded = AccountInfoDBConstant.ACC_LIMIT_CONSTANT_EXCEEDED
    }
}
