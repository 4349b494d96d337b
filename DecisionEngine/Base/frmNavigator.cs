/*
 * Defines flags for logging and enforcement when running models, and an enum that picks sequential
 * or parallel processing.
 */
using System;
using System.Xml.Serialization;

namespace DecisionEngine.Base
{
    /// <summary>
    /// [Flags] lets Log, Enforce and IgnoreSettings combine, and the Mode members are named
    /// combinations of them. For example, ModeEnforceLog equals 3, and the test (value &amp; Log)
    /// != 0 is true for both ModeLog and ModeEnforceLog.
    /// </summary>
    [Flags]
    public enum LogBehaviorEnum
    {
        /// <summary>
        /// don't save log, don't enforce execution
        /// </summary>
        ModeNoLog = 0, // 0

        /// <summary>
        /// log execution
        /// </summary>
        ModeLog = Log, // 1

        /// <summary>
        /// don't save log, enforce execution
        /// </summary>
        ModeEnforceNoLog = Enforce, // 2

        /// <summary>
        /// save log, enforce execution
        /// </summary>
        ModeEnforceLog = Enforce | Log, // 3

        /// <summary>
        /// log execution
        /// </summary>
        Log = 0x01,

        /// <summary>
        /// enforce execution
        /// </summary>
        Enforce = 0x02,

        /// <summary>
        /// This bit is in none of the Mode combinations but can be OR-ed onto one, for example
        /// ModeEnforceLog | IgnoreSettings gives 7.
        /// </summary>
        IgnoreSettings = 0x04
    }

    /// <summary>
    /// Processing enumerator
    /// </summary>
    public enum ProcessingEnum
    {
        /// <summary>
        /// Default mode - use type defined in invocation  
        /// </summary>
        Default,

        /// <summary>
        /// Execute Models, Action-Models and Rules Sequentially 
        /// </summary>
        Sequential,

        /// <summary>
        /// Execute Models, Action-Models and Rules in Parallel 
        /// </summary>
        Parallel,
    }
}
