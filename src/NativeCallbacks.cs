/*
 * Declares a cdecl delegate that takes a count and an int array, stored in one static field.
 */
using System.Runtime.InteropServices;

public static class NativeCallbacks
{
	private static NativeCallbacks.ArrayCallback callback;

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	private delegate void ArrayCallback(int count, int[] values);
}
