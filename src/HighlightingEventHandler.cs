/*
 * Callback signature that takes a state flag and a zWrite flag and returns nothing.
 */
using UnityEngine;

public delegate void HighlightingEventHandler(bool state, bool zWrite);
