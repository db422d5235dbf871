/*
 * Attribute that takes a Type; its constructor stores nothing, so only the attribute's presence
 * matters.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute (Type type) {
    }
}
