/*
 * Declares a callback delegate whose single object argument defaults to null.
 */
using System;
using UnityEngine;

public delegate void Event_CallBack(System.Object _data = null);
