/*
 * Asset holding two integer costs, created from the Treasure/Cost Buy menu.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Data",
     menuName = "Treasure/Cost Buy",
    order = 2)]
public class CostTreasureConfig : ScriptableObject {
    public int Cost1;
    public int Cost10;
}
