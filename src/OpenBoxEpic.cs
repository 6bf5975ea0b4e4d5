/*
 * Epic chest built on OpenboxParent. A single buy or a multi-buy plays the shared move coroutine
 * and rolls rewards. Each roll picks one of four categories by cumulative percentages in
 * Probability.ArrProbability: item, equipment, guardian shard or guardian. The chosen category's
 * list, its QuyHiem list and its weight array go to RandomProbability, and a spawn coroutine then
 * shows the result after 0.54 s.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class OpenBoxEpic : OpenboxParent
{
    public List<GameObject> ListGuradians;
    public List<int> ListGuradiansQuyHiem;
    public int[] ArrProbabilityGuradian;
    public override void Buy1()
    {
        base.Buy1();
        StartCoroutine(CrtMove(0.2f));
        Vector2 vtPos = Vector2.zero;
        RandomItem(vtPos);
        StartCoroutine(ResetButton(1f));
    }
    public override void Buy10()
    {
        base.Buy10();
        // Only the multi-buy path disables the back button here.
        BtnBacks.interactable = false;
        StartCoroutine(CrtMove(0.5f));
        StartCoroutine(CrtRandom(0.55f));
    }
    public override void RandomItem(Vector2 _vtPos)
    {
        // The roll is drawn from 0 to 100 and checked against cumulative bands. With
        // ArrProbability {50, 30, 15, 5}, a roll of 10 gives an item, 60 equipment, 85 a shard and
        // 97 a guardian. If the four weights sum below 100, rolls above the total spawn nothing.
        float roll = UnityEngine.Random.Range(0f, 100f);

        if (roll >= 0f && roll < Probability.ArrProbability[0])
        {
            Debug.Log("<color=blue>Random 1, item </color>");
            RandomProbability(PanelTreasure.ListItem, ListItemQuyHiem, ArrProbabilityItem);
            typeTreasure = TypeTreasure.Item;
            // The shared typeTreasure field is passed by value, so a later roll that changes the
            // field does not alter this pending spawn.
            StartCoroutine(CrtSpawn(0.54f, _vtPos, PanelTreasure.ItemTreasure, PanelTreasure.ListItem, typeTreasure));
        }
        else if (roll >= Probability.ArrProbability[0] && roll < (Probability.ArrProbability[1] + Probability.ArrProbability[0]))
        {
            Debug.Log("<color=green>Random 2, equip </color>");
            RandomProbability(ListEquip, ListEquipQuyHiem, ArrProbabilityEquip);
            typeTreasure = TypeTreasure.Equip;
            StartCoroutine(CrtSpawn(0.54f, _vtPos, PanelTreasure.ItemTreasure, ListEquip, typeTreasure));
        }
        else if (roll >= (Probability.ArrProbability[1] + Probability.ArrProbability[0]) && roll < (Probability.ArrProbability[2] + Probability.ArrProbability[1] + Probability.ArrProbability[0]))
        {
            Debug.Log("Random 3, guardians shard");
            RandomProbability(ListGuradianShard, ListShardQuyHiem, ArrProGuraShard);
            typeTreasure = TypeTreasure.GuradianShard;
            StartCoroutine(CrtSpawn(0.54f, _vtPos, PanelTreasure.ItemTreasure, ListGuradianShard, typeTreasure));
        }
        else if (roll >= (Probability.ArrProbability[2] + Probability.ArrProbability[1] + Probability.ArrProbability[0])
         && roll < (Probability.ArrProbability[3] + Probability.ArrProbability[2] + Probability.ArrProbability[1] + Probability.ArrProbability[0]))
        {
            Debug.Log("<color=yellow>Random 4, guardians </color>");
            typeTreasure = TypeTreasure.Guradian;
            RandomProbability(ListGuradians, ListGuradiansQuyHiem, ArrProbabilityGuradian);
            StartCoroutine(CrtSpawn(0.54f, _vtPos, PanelTreasure.ItemTreasure, ListGuradians, typeTreasure));
        }
       
        
    }
}
