/*
 * A const field, so it can be used wherever a compile-time constant is required.
 */
using UnityEngine;

internal struct QCARMacros
{
	public const string PLATFORM_DLL = "QCARWrapper";
}
