/*
 * Formats trace lines for API calls, parameters, results, exceptions and indexed array members,
 * each with its own prefix, and sends every one through the protected Write. Write is the only
 * place that checks the level, which is fixed at construction.
 */
using System;

namespace Calrito.PDUAPI.Interface
{
    /// <summary>
    /// Trace of the D-PDU API calls and of the program's own messages, written to the console.
    /// Level None writes nothing; any other level writes every line.
    /// </summary>
    public class PDUAPI_LOG
    {
        public enum eLogLevel
        {
            None = 0,
        }

        protected eLogLevel logLevel_;

        public eLogLevel LogLevel { get { return logLevel_; } }

        /// <summary>
        /// The default instance logs at None, so it prints nothing until a level is passed in.
        /// </summary>
        public PDUAPI_LOG()
            : this(eLogLevel.None)
        {
        }

        public PDUAPI_LOG(eLogLevel logLevel)
        {
            logLevel_ = logLevel;
        }

        public void Log(string message)
        {
            Write(message);
        }

        public void Info(string message)
        {
            Write("Info: " + message);
        }

        public void ParameterLog(string name, string value)
        {
            Write("   " + name + " = " + value);
        }

        public void FunctionCallLog(string function)
        {
            Write("-> " + function);
        }

        public void FunctionResultLog(string function, T_PDU_ERROR result)
        {
            Write("<- " + function + ": " + result.ToString());
        }

        public void ExceptionLog(Exception e)
        {
            // Only the exception's type name and message are written; the stack trace and any
            // inner exception are not.
            Write("Exception: " + e.GetType().Name + ": " + e.Message);
        }

        public void dataLog(string name, int index)
        {
            Write("   " + name + "[" + index + "]");
        }

        /// <summary>
        /// For example, memberLog("pins", 2, "Id", "7") writes "   pins[2].Id = 7".
        /// </summary>
        public void memberLog(string name, int index, string member, string value)
        {
            Write("   " + name + "[" + index + "]." + member + " = " + value);
        }

        protected void Write(string line)
        {
            // Checking the level here lets every public method obey it without testing it itself.
            if (eLogLevel.None != logLevel_)
                Console.WriteLine(line);
        }
    }
}
