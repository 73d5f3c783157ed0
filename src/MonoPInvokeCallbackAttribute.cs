/*
 * Attribute with no behaviour: its constructor takes a type and discards it.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {

	public MonoPInvokeCallbackAttribute(Type type) {
	}
}
