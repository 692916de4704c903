/*
 * Records whether the exact argument --production was passed in the static AppContext, then runs
 * frmMain on a single-threaded apartment thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace prepDATA20
{
    public static class AppContext
    {
        public static bool IsProduction { get; private set; }

        public static void Initialize(string[] args)
        {
            // Matching is exact and case-sensitive, so variants such as --Production leave the
            // flag false.
            IsProduction = args.Contains("--production");
        }
    }

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            prepDATA20.AppContext.Initialize(args);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
