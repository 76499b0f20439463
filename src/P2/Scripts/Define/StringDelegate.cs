/*
 * Declares callbacks that take a string name, one form with an extra untyped object.
 */
using UnityEngine;

public delegate void StringDelegate(string strName);
public delegate void StringObjDelegate(string strName, object newData);
