/*
 * Categories of debug information, plus a log entry struct that keeps its time, type, message and
 * stack trace as plain strings.
 */
using System;
using BelviNia.Tools;
using UnityEngine;

namespace BelviNia.Tools
{
    public enum DebugType
    {
        Debugger,
        Testing,
        Environment,
        Memory,
        System,
        Screen,
        Quality
    }
    public struct LogData
    {
        public string time;//时间
        public string type;//类型
        public string message;//文字信息
        public string stackTrace;//堆栈信息
    }
}
