/*
 * Defines a Unity object list type and a generic by-reference swap helper.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UEObjects : List<UnityEngine.Object> {
}

public class UserLib {
	public static void Swap<T>(ref T lhs, ref T rhs) {
		T temp = lhs;
		lhs = rhs;
		rhs = temp;
	}
}
