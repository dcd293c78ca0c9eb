/*
 * Ten selectable languages, numbered from German as 0 to Russian as 9.
 */
using UnityEngine;

public enum Language
{
	German,
	English,
	French,
	Italian,
	Spanish,
	Turkish,
	Portuguese,
	Hungarian,
	Polish,
	Russian
}
