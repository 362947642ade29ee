/*
 * Yarn's exception type, built from a message string only.
 */
using System;

namespace Yarn {
    public class YarnException : Exception {
        public YarnException (string message) : base (message) {}
    }
}
