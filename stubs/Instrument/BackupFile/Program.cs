// Stand-in for the instrument's backup files ("*_analyses.dat", "*_audit.dat"): loads the
// instrument stand-in's schema.sql and seed.sql into a SQLite file and encrypts it with the
// program's own CryptoHandler, as the instrument writes its backups.
//   mono BackupFile.exe <file>_analyses.dat [<file>_audit.dat ...]
using System;
using System.Data.SQLite;
using System.IO;
using prepDATA20.Module;

namespace BackupFile
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string path in args)
            {
                Make(path);
                Console.WriteLine($"BackupFile: {path}");
            }
        }

        public static void Make(string datPath)
        {
            string here = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            string dbPath = Path.GetTempFileName();
            using (SQLiteConnection connection = new SQLiteConnection($"Data Source={dbPath}"))
            {
                connection.Open();
                foreach (string file in new[] { "schema.sql", "seed.sql" })
                    using (SQLiteCommand command = new SQLiteCommand(File.ReadAllText(Path.Combine(here, file)), connection))
                        command.ExecuteNonQuery();
            }
            SQLiteConnection.ClearAllPools();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(datPath)));
            if (!new CryptoHandler().CreateEncryptedFile(dbPath, datPath))
                throw new IOException($"Could not write {datPath}");
            File.Delete(dbPath);
        }
    }
}
