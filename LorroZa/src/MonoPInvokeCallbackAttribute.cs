/*
 * An attribute that takes a Type and stores nothing, so applying it only marks its target.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute( Type type )
	{
	}
}
