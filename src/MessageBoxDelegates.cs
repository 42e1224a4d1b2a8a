/*
 * Declares two callback signatures: message with caption, and no arguments.
 */
using UnityEngine;

public delegate void MessageBoxDelegate(string message, string caption);

public delegate void VoidDelegate();
