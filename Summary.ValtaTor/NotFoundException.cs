/*
 * Exception that carries only a message and adds no data of its own.
 */
using System;

namespace Summary.ValtaTor
{
    public class NotFoundException : Exception
    {
        public NotFoundException(string message)
            : base(message)
        {
        }
    }
}
