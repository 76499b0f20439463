/*
 * Declares a callback type that takes one untyped object and returns nothing.
 */
using UnityEngine;

public delegate void ObjectDelegate(object obj);
