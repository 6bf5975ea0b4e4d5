/*
 * Stores an integer array, ArrProbability, as an asset created from the Treasure menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data",
     menuName = "Treasure/ProbabilityNormal",
    order = 1)]
public class TreasureProbabilityConfig : ScriptableObject
{
    public int[] ArrProbability;
}
