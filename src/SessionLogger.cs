/*
 * Writes one timestamped log file per session under the local application data folder, sends
 * Microsoft.Extensions.Logging calls through NLog, and deletes that file when the application
 * exits. The static constructor builds the logger and sets the file path before any logging call
 * runs. Warning and error calls set lock-guarded flags. LogLoadingDataStarted clears them, and
 * IfLogHasWarningsAskToOpenLogFile reads them to offer the log, then clears them again. Initialize
 * must run before LogLoadingDataStarted, which reads measurement data through the stored
 * DataManager.
 */
using NLog;
using NLog.Config;
using prepDATA20.Module;
using prepDATA20.Utility;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;

static class SessionLogger
{
    /// <summary>
    /// Set only by Initialize, and LogLoadingDataStarted dereferences it, so loading fails with a
    /// null reference if Initialize was never called.
    /// </summary>
    private static DataManager dataManager;
    private static readonly Microsoft.Extensions.Logging.ILogger _logger;
    /// <summary>
    /// Both flags are only read or written inside a lock on _lock.
    /// </summary>
    private static bool _warningLogged = false;
    private static bool _errorLogged = false;
    private static readonly object _lock = new object();
    /// <summary>
    /// Fixed for the whole process; a start at 14:05:09 gives a name ending in _140509.log.
    /// </summary>
    private static readonly string _currentLogFilePath;

    static SessionLogger()
    {
        string logDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            @"Elbelia", @"prepDATA2", @"Logs");
        Directory.CreateDirectory(logDirectory);

        // Generera filnamn med tidsstämpel
        _currentLogFilePath = Path.Combine(logDirectory, $"session_{DateTime.Now:yyyy-MM-dd_HHmmss}.log");
        // Stored under the key LogFileName in NLog's global diagnostics context, where NLog
        // layouts can read it with the gdc renderer.
        GlobalDiagnosticsContext.Set("LogFileName", _currentLogFilePath);

        // Skapa en ILogger via Microsoft.Extensions.Logging
        // plus NLog-konfigurationen
        var loggerFactory = LoggerFactory.Create(builder =>
        {
            // Sätt minimi-nivå i Extensions.Logging
            builder.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Information);

            // Koppla på NLog som loggare
            builder.AddNLog();
        });

        // Skapa "logger" som används i LogXYZ metoderna
        _logger = loggerFactory.CreateLogger("Session");

        // Se till att vi stänger ned NLog när applikationen avslutas
        Application.ApplicationExit += OnApplicationExit;
    }
    /// <summary>
    /// Shutdown flushes NLog and releases the file first, since Delete could fail while the file is
    /// still held open; any failure is swallowed and the log then stays on disk.
    /// </summary>
    private static void OnApplicationExit(object sender, EventArgs e)
    {
        try
        {
            LogManager.Shutdown(); // hämtar bort lås på filen

            if (File.Exists(_currentLogFilePath))
            {
                File.Delete(_currentLogFilePath);
            }
        }
            catch
        {
            // Ignore any exceptions
        }
    }

    /// <summary>
    /// Only the reference held at call time is stored, so later reassignment of the caller's
    /// variable is not seen here.
    /// </summary>
    public static void Initialize(ref DataManager _dataManager)
    {
        dataManager = _dataManager;
    }

    public static void LogApplicationStarted()
    {
        LogInfo($"ApplicationStarted");
    }

    public static void LogLoadingDataStarted()
    {
        // Clearing the flags first makes the later prompt reflect only problems raised during this
        // load.
        Reset();

        // First get only the needed columns
        var customDataTable = dataManager.GetDtMeasurementinformation().DefaultView.ToTable(false,
            new string[] { "measurementName", "startDate", "endDate", "user", "prepashId", "prepashSerialNr", "prepashType", "prepashSoftware" });

        // Then convert needed Unix timestamp columns to humanly readable local time
        DtTools.Convert_UnixSeconds_To_LocalDateTime(ref customDataTable, true);

        // Then serialize it to JSON
        string serializedDataTable = Newtonsoft.Json.JsonConvert.SerializeObject(new
        {
            table = customDataTable
        }, Newtonsoft.Json.Formatting.Indented);

        // A carriage return separates the tag from indented JSON shaped like {"table":[{...}]},
        // holding the eight selected columns with timestamps already converted.
        LogInfo($"LoadingDataStarted" + $"\r{serializedDataTable}");
    }
    public static void LogLoadingDataDone()
    {
        LogInfo("LoadingDataDone");
    }

    /// <summary>
    /// The box text is formatted with string.Format, but the raw template and args go to LogError,
    /// so placeholders such as {0} must suit both. The box is modal, so the entry is logged only
    /// after the user closes it.
    /// </summary>
    public static void LogErrorAndShowMessageBox(Exception ex, string message, params object[] args)
    {
        string formattedMessage = string.Format(message, args);
        System.Windows.Forms.MessageBox.Show(formattedMessage, "",
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Error);
        LogError(ex, message, args);
    }

    /// <summary>
    /// Info messages set no flag and never trigger the prompt.
    /// </summary>
    public static void LogInfo(string message)
    {
        _logger.LogInformation(message);
    }

    public static void LogWarning(string message)
    {
        lock (_lock)
        {
            _warningLogged = true;
        }

        _logger.LogWarning(message);
    }

    public static void LogError(Exception ex, string message, params object[] args)
    {
        lock (_lock)
        {
            _errorLogged = true;
        }

        _logger.LogError(ex, message, args);
    }

    private static bool HasWarning()
    {
        lock (_lock)
        {
            return _warningLogged;
        }
    }
    private static bool HasError()
    {
        lock (_lock)
        {
            return _errorLogged;
        }
    }

    private static void Reset()
    {
        ResetWarningStatus();
        ResetErrorStatus();
    }
    private static void ResetWarningStatus()
    {
        lock (_lock)
        {
            _warningLogged = false;
        }
    }
    private static void ResetErrorStatus()
    {
        lock (_lock)
        {
            _errorLogged = false;
        }
    }

    public static void IfLogHasWarningsAskToOpenLogFile()
    {
        // If both flags are set, the error wording wins. Reset runs whatever the answer, so the
        // same problems are not offered twice.
        if (HasError() || HasWarning())
        {
            var answer = MessageBox.Show(
                (HasError() ? "An error occurred" : "A warning occurred") + " while processing the data.\nDo you want to view the log file for more details?",
                "Session Log",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning
            );

            if (answer == DialogResult.Yes)
            {
                OpenLogFileCopyInEditor();
            }
            Reset();
        }
    }

    public static void OpenLogFileCopyInEditor()
    {
        var currentLogFilePath = SessionLogger._currentLogFilePath;

        // Returns silently when nothing has created the file yet.
        if (!File.Exists(currentLogFilePath))
            return;

        // Så den inte låser den originella filen i t.ex Logs/Temp med tidsstämpel
        var tempFilename =
            Path.Combine(Path.GetTempPath(), Path.GetFileName(currentLogFilePath));
        // The copy overwrites any earlier temp file of that name, and shell execution opens it in
        // the program associated with .log files, leaving the live log unlocked.
        File.Copy(currentLogFilePath, tempFilename, overwrite: true);

        // Visa den i användarens standard
        Process.Start(
                new ProcessStartInfo()
                {
                    FileName = tempFilename,
                    UseShellExecute = true
                });
    }

}
