using System;

namespace prepDATA20.Tools.WeighingTool.Source
{
    /// <summary>
    /// A balance that answers but cannot be used (none detected, not supported, not plugged in).
    /// </summary>
    public class BalanceException : Exception
    {
        public BalanceException(string message) : base(message) { }
    }
}
