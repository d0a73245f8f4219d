/*
 * Defines three exception types for the event system, each carrying only a message that is passed
 * to the base Exception.
 */
using System;

namespace FurFight.Framework.EventSystem
{
    public class ListenerException : Exception
    {
        public ListenerException(string msg) : base(msg)
        {
        }
    }

    public class BroadcastException : Exception
    {
        public BroadcastException(string msg) : base(msg)
        {
        }
    }

    public class InvalidGenericTypeException : Exception
    {
        public InvalidGenericTypeException(string msg) : base(msg)
        {
        }
    }

}
