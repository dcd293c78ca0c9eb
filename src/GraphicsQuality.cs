/*
 * Three graphics quality settings, Low, Medium and High, numbered from zero.
 */
using UnityEngine;

public enum GraphicsQuality
{
	Low,
	Medium,
	High
}
