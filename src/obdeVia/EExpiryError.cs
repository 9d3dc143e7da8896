/*
 * Declares an internal exception type whose constructors pass an optional message and inner
 * exception through to the base Exception.
 */
using System;

namespace obdeVia
{
    internal class EExpiryError : Exception
    {
        public EExpiryError()
        {
        }

        public EExpiryError(string message) : base(message)
        {
        }

        public EExpiryError(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
