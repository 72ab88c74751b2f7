/*
 * An Exception subclass adding only a message-only constructor.
 */
using System;

namespace PrilaDex.Forte.DocumentsSystem.Plugin
{
    public class RepeatedOperationException : Exception
    {
        public RepeatedOperationException(string message) : base(message)
        {

        }
    }
}
