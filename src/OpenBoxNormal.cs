/*
 * Normal chest built on OpenboxParent, adding coin and gem rewards to the item, equipment and
 * guardian-shard categories. Each roll draws 0 to 100 and walks five cumulative bands from
 * Probability.ArrProbability. The chosen category's list, QuyHiem list and weight array go to
 * RandomProbability, and a spawn coroutine then shows the reward after 0.54 s. Coin and gem
 * rewards use a local CrtSpawn overload that spawns the ItemCoinGem prefab, sets its sprite and
 * amount, grants the reward through AddTreasure and tweens it into place.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using System;

public class OpenBoxNormal : OpenboxParent
{
    public List<int> ListCoinReward;
    public List<int> ListGemReward;
    public List<int> ListCoinQuyHiem;
    public List<int> ListGemQuyHiem;
    public int[] ArrProbabilityCoin;
    public int[] ArrProbabilityGem;
    public override void Buy1()
    {
        base.Buy1();
        StartCoroutine(CrtMove(0.2f));
        Vector2 vtPos = Vector2.zero;
        RandomItem(vtPos);
        StartCoroutine(ResetButton(1f));
    }
    /// <summary>
    /// This overload takes a sprite; the item, equipment and shard branches call the version
    /// without one. It reads listObj at IndexRandom, so with listObj {100, 500} and IndexRandom 1
    /// it shows and grants 500.
    /// </summary>
    IEnumerator CrtSpawn(float second, Vector2 posEnd, GameObject prefabs, List<int> listObj, Sprite _sp, TypeTreasure _type)
    {
        yield return new WaitForSeconds(second);

        Transform _item = GameData.Instance.prefaps.Spawn(prefabs, Vector2.zero, Quaternion.identity);
        _item.GetComponent<Image>().sprite = _sp;
        ItemCoinGem _script = _item.GetComponent<ItemCoinGem>();
        _script.TxtValue.text = listObj[IndexRandom].ToString();
        // The reward is granted at spawn time, before the tween ends.
        AddTreasure(_type, prefabs, listObj[IndexRandom]);
        _item.transform.SetParent(transform);
        // Scale is reset after reparenting, because SetParent keeps world scale by default.
        _item.transform.localScale = new Vector3(1f, 1f, 1f);
        ListallObj.Add(_item.gameObject);
        RectTransform rect = _item.GetComponent<RectTransform>();
        // The reward starts 200 units above the anchor and slides to posEnd over 0.5 s.
        rect.anchoredPosition = new Vector2(0f, 200f);
        rect.DOAnchorPos(posEnd, 0.5f).OnComplete(() =>
        {
            // Setting isRotate stops ItemRotate's spin. The angle is then zeroed so the settled
            // icon sits upright, and the label that ItemCoinGem hid on enable is shown.
            _item.GetComponent<ItemRotate>().isRotate = true;
            _item.transform.eulerAngles = Vector3.zero;
            _script.TxtValue.gameObject.SetActive(true);
        });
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
        // With weights {40, 25, 15, 12, 8}, a roll of 30 gives an item, 50 equipment, 70 a shard,
        // 85 coin and 95 gem. Each upper bound uses <, so a roll exactly on a boundary falls into
        // the next band.
        float roll = UnityEngine.Random.Range(0f, 100f);

        if (roll >= 0f && roll < Probability.ArrProbability[0])
        {
            Debug.Log("<color=blue>Random 1, item </color>");
            RandomProbability(PanelTreasure.ListItem, ListItemQuyHiem, ArrProbabilityItem);
            typeTreasure = TypeTreasure.Item;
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
            Debug.Log("<color=yellow>Random 4, coin </color>");
            RandomProbability(ListCoinReward, ListCoinQuyHiem, ArrProbabilityCoin);
            typeTreasure = TypeTreasure.Coin;
            // The coin and gem branches pass a sprite, which selects the local CrtSpawn overload.
            StartCoroutine(CrtSpawn(0.54f, _vtPos, PanelTreasure.ItemCoinGem, ListCoinReward, PanelTreasure.spCoin, typeTreasure));
        }
        else if (roll >= (Probability.ArrProbability[3] + Probability.ArrProbability[2] + Probability.ArrProbability[1] + Probability.ArrProbability[0])
            && roll < (Probability.ArrProbability[4] + Probability.ArrProbability[3] + Probability.ArrProbability[2] + Probability.ArrProbability[1] + Probability.ArrProbability[0]))
        {
            Debug.Log("<color=>cyanRandom 5, gem </color>");
            RandomProbability(ListGemReward, ListGemQuyHiem, ArrProbabilityGem);
            typeTreasure = TypeTreasure.Gem;
            StartCoroutine(CrtSpawn(0.54f, _vtPos, PanelTreasure.ItemCoinGem, ListGemReward, PanelTreasure.spGem, typeTreasure));
        }
    }

}
