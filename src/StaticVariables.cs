/*
 * Global static values; StaticFunctions.StringIDtoIntID returns an ID's index in IDs, or
 * IDs.Length when the ID is absent.
 */
using UnityEngine;

public static class StaticVariables
{
	public static float magneticFieldProbability;
	public static int howManyObjectives = 9;
	public static int howManyLevers;

	public static string[] IDs = {"battery", "antidote", "propranolol", "adrenaline", "objective"};
}
