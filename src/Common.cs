/*
 * Wraps Unity logging and assertions in static helpers marked Conditional, so calls to them and
 * the evaluation of their arguments are removed from callers built without the symbol: the Log and
 * Warning calls need DEBUG, and the Assert calls need ASSERT.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class Common
{
    [Conditional("DEBUG")]
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Formats with string.Format, so a placeholder index with no matching argument throws
    /// FormatException.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Log(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }

    [Conditional("DEBUG")]
    public static void LogWarning(object message, Object context)
    {
        Debug.LogWarning(message, context);
    }

    [Conditional("DEBUG")]
    public static void LogWarning(Object context, string format, params object[] args)
    {
        Debug.LogWarning(string.Format(format, args), context);
    }

    /// <summary>
    /// Logs only when the condition is false, so callers pass the condition they expect to hold.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Warning(bool condition, object message)
    {
        if (!condition)
        {
            Debug.LogWarning(message);
        }
    }

    [Conditional("DEBUG")]
    public static void Warning(bool condition, object message, Object context)
    {
        if (!condition)
        {
            Debug.LogWarning(message, context);
        }
    }

    [Conditional("DEBUG")]
    public static void Warning(bool condition, Object context, string format, params object[] args)
    {
        if (!condition)
        {
            Debug.LogWarning(string.Format(format, args), context);
        }
    }

    /// <summary>
    /// Throws a UnityException on a false condition instead of logging, so a failed check stops the
    /// caller.
    /// </summary>
    [Conditional("ASSERT")]
    public static void Assert(bool condition)
    {
        if (!condition)
        {
            throw new UnityException();
        }
    }

    [Conditional("ASSERT")]
    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            throw new UnityException(message);
        }
    }

    [Conditional("ASSERT")]
    public static void Assert(bool condition, string format, params object[] args)
    {
        if (!condition)
        {
            throw new UnityException(string.Format(format, args));
        }
    }
}
