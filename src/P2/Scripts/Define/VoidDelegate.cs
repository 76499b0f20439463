/*
 * Declares three void callback types: two take no parameters and one takes an integer error code.
 */
using UnityEngine;

public delegate void VoidDelegate();
public delegate void UpdateStateDelegate();
public delegate void UpdateErrorDelegate(int error);
