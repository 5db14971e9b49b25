/*
 * Attribute for marking native callback methods; its type argument is ignored.
 */
using System;

namespace System.Runtime.InteropServices {
    public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
        public MonoPInvokeCallbackAttribute(System.Type type) {
        }
    }
}
