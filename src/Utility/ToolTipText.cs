namespace prepDATA20.Utility
{
    internal static class ToolTipText
    {
        public const string SampleEnabled = "✔ sample enabled\n✘ sample disabled";

        public const string Checkweigher = "✔ initial weight within the checkweigher's tolerance\n✘ initial weight out of tolerance";

        public const string Autostop = "✔ autostop reached\n✘ autostop deactivated\n❢ autostop not reached";

        public const string FreeCalculation = "Free calculation with + - * / ( ) and numbers:\nI = initial weight\nW1 ... W15 = weight at the end of step 1 ... 15";

        public const string FreeCalculationCoal = "Free calculation with + - * / ( ) and numbers:\nI = initial weight\nD = dry mass\nV = weight after volatile\nA = ash\nX = volatile correction";
    }
}
