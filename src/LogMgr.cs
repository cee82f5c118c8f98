/*
 * Writes subject-tagged lines to game.log under persistentDataPath when enableLogging is on. Each
 * message is filtered by a level kept per subject, which starts at DEFAULT. The file is created on
 * the first logged call and flushed after every line, and echoing to the console is optional.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LogMgr
{
	public enum LogLevel
	{
		NONE, 			// No debug info, nothing is being output to log
		CRITICAL_ERROR, // No recovery from problem. Shutting down
		RELEASE, 		// Very few output lines for release logging
		DEFAULT, 		// Standard amount of output. 
		DEBUG 			// Lots of output, debug mode
	};
	
    private static FileStream stream;
	private static StreamWriter writer;
	private static Dictionary<string, LogMgr.LogLevel> dictLogLevel = new Dictionary<string, LogMgr.LogLevel>();
		
	public static bool enableLogging = false;
	public static bool enableLogToConsole = false;
	
	public static void log(string subject, string msg)
	{
		if (enableLogging == false)
		{
			return;
		}
		log(LogLevel.DEFAULT, subject, msg);		
	}
	
	
	public static void log(LogLevel logLevel, string subject, string msg)
	{
		if (enableLogging == false)
		{
			return;
		}

		if (stream == null)
		{
			createLog(Application.persistentDataPath + "/game.log");
		}

		// Levels compare by enum order, so a message is written when its level is at or below the
		// subject's; a RELEASE subject skips DEBUG messages but still writes CRITICAL_ERROR.
		if (logLevel <= getLogLevel(subject))
			writeLine(subject, msg);
		// The editor pause happens for any critical error, even when the subject's level filtered
		// the line out.
		if (logLevel == LogLevel.CRITICAL_ERROR)
            Debug.Break();
	}
	
    public static void setLogLevel(string subject, LogMgr.LogLevel logLevel)
    {
		if (enableLogging == false)
		{
			return;
		}
		
        getLogLevel(subject);
        dictLogLevel[subject] = logLevel;
    }
			
	protected static LogLevel getLogLevel(string subject)
	{
		if (enableLogging == false)
		{
			return LogLevel.NONE;
		}

		LogMgr.LogLevel logLevel = LogLevel.DEFAULT;
		// Unknown subjects are registered at DEFAULT, so later lookups find an entry.
		if (dictLogLevel.TryGetValue(subject, out logLevel) == false)
		{
			logLevel = LogLevel.DEFAULT;
			dictLogLevel.Add(subject, logLevel);
		}
		
		return logLevel;
	}

	protected static void createLog(string filePath)
	{
		Debug.Log("creating log file: " + filePath);
        // FileMode.Create replaces any existing log, and FileShare.ReadWrite lets other readers
        // open the file meanwhile.
        stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		writer = new StreamWriter(stream);
		writer.AutoFlush = true; // always write it right away. SLOW.
    }	
	
	protected static void writeLine(string subject, string line)
	{		
		writer.WriteLine("[" + subject + "] " + line);
		if (enableLogToConsole == true)
		{
			Debug.Log("[" + subject + "] " + line);
		}
	}

}
