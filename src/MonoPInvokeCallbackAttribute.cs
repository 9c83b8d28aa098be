/*
 * Declares an attribute that takes a Type. The constructor discards it, and the class holds no
 * state.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
