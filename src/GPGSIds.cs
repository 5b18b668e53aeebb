/*
 * Two achievement ID strings as consts, compiled directly into any code that uses them.
 */
using UnityEngine;

public static class GPGSIds {
	public const string achievement_first_start = "ACHIEVEMENT_ID_FIRST_START_PLACEHOLDER"; 
	public const string achievement_fever = "ACHIEVEMENT_ID_FEVER_PLACEHOLDER"; 
}
